/*
 * Turns a serializable object into a Base64 string and back, using BinaryFormatter both ways, so
 * binary data can be stored as plain text.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/*
** 데이터를 바이너리 포맷터로 직렬화하여 문자열(Base64)로 바꿔준다. (PlayerPrefs, iCloud 저장용)
*/

public static class ConvertData
{
    public static string SaveData(object data)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, data);
            return Convert.ToBase64String(ms.ToArray());
        }
    }

    public static object LoadData(string data)
    {
        using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(data)))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // Loading hands type resolution to UserDataBinder, built with this class's assembly;
            // saving sets no binder.
            formatter.Binder = new BinaryFomaManager.UserDataBinder(typeof(ConvertData).Assembly);
            return formatter.Deserialize(ms);
        }
    }
}
