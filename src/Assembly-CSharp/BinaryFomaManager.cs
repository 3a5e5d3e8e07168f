/*
 * Stores UserInfo in files under Application.persistentDataPath using BinaryFormatter, and also
 * offers byte-array versions for in-memory use. Every deserialize path attaches UserDataBinder.
 * The binder accepts only types from T's assembly, primitives, enums, a few value types and
 * System.Collections.Generic types from the core library.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/*
** 바이너리 포맷터 방식으로 직렬화화여 파일에 넣어준다.
*/

public class BinaryFomaManager : MonoSingleton<BinaryFomaManager>
{
    /// <summary>
    /// Shared by the three file methods, and each call overwrites it; the name is appended with no
    /// separator, so it must begin with one, for example "/user.dat".
    /// </summary>
    string filePath = string.Empty;

	// Use this for initialization
	void Start ()
    {
        
	}

    public void SaveUserData(string filename)
    {
        filePath = Application.persistentDataPath + filename;
        BinarySerialize(MonoSingleton<UserDataManager>.instance._UserInfo, filePath);
    }

    public void LoadUserData(string filename)
    {
        filePath = Application.persistentDataPath + filename;
        // FileMode.Open throws if the file is missing, so callers can check ConfirmUserDatafile
        // first.
        MonoSingleton<UserDataManager>.instance._UserInfo = BinaryDeserialize<UserInfo>(filePath);
    }

    public bool ConfirmUserDatafile(string filename)
    {
        filePath = Application.persistentDataPath + filename;

        if(File.Exists(filePath))
        {            
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Convert_Datatype
    /// </summary>

    public void BinarySerialize<T>(T t, string filePath)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create truncates an existing file before writing.
        using (FileStream stream = new FileStream(filePath, FileMode.Create))
        {
            formatter.Serialize(stream,t);
        }
    }

    public static T BinaryDeserialize<T>(string filePath)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // The binder is tied to T's assembly, so UserInfo loads allow types from the assembly that
        // defines UserInfo.
        formatter.Binder = new UserDataBinder(typeof(T).Assembly);
        using (FileStream stream = new FileStream(filePath, FileMode.Open))
        {
            return (T)formatter.Deserialize(stream);
        }
    }

    public byte[] BinarySerialize<T>(T t)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, t);
            ms.Flush();
            ms.Position = 0;
            return ms.ToArray();
        }
    }

    public T Deserialize<T>(byte[] byteData)
    {
        using (MemoryStream ms = new MemoryStream(byteData))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new UserDataBinder(typeof(T).Assembly);
            ms.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(ms);
        }
    }

    // 게임 데이터와 기본 값/컬렉션 형식만 역직렬화를 허용한다.
    internal sealed class UserDataBinder : SerializationBinder
    {
        private readonly Assembly _AllowedAssembly;

        public UserDataBinder(Assembly allowedAssembly)
        {
            _AllowedAssembly = allowedAssembly;
        }

        /// <summary>
        /// An unresolved name or a rejected type throws SerializationException, which aborts the
        /// whole Deserialize call.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Arrays are judged by their element type; generics need every argument allowed and are
        /// then judged by their definition. Example: List&lt;int&gt; passes because int is
        /// primitive and List&lt;&gt; sits in System.Collections.Generic in the core library; a
        /// Dictionary whose value type is a delegate fails.
        /// </summary>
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
            // This check comes before the assembly check, so delegates are refused even from the
            // allowed assembly.
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (type.Assembly == _AllowedAssembly)
            {
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan))
            {
                return true;
            }
            return type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic";
        }
    }
}
