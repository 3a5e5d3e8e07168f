using System;
using System.IO;
using System.Runtime.Serialization;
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
            formatter.Binder = new DataBinder();
            return formatter.Deserialize(ms);
        }
    }

    // 게임 데이터와 기본 값/컬렉션 형식만 역직렬화를 허용한다.
    private sealed class DataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return type;
        }

        private bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsAllowed(arg))
                    {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
            }
            if (type.Assembly == typeof(ConvertData).Assembly || type.IsPrimitive || type == typeof(string))
            {
                return true;
            }
            return type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic";
        }
    }
}
