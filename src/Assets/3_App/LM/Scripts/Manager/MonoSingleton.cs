/*
 * Gives each MonoBehaviour subclass T one shared static instance. The first Awake registers
 * itself; otherwise the instance getter finds an existing T or creates one on a new GameObject.
 * Disabling the object or quitting clears the reference.
 */
using UnityEngine;


public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>

{

    private static T m_Instance;


    public static T instance

    {

        get

        {

            if(m_Instance == null)

            {

                m_Instance = FindObjectOfType(typeof(T)) as T;


                if(m_Instance == null)

                {

                    m_Instance = new GameObject("Temp Instance of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();


                    if(m_Instance == null)

                    {

                    }

                }                                                                                                                     

                // Init runs only on this lazy path, so an instance registered in Awake is not
                // initialised here.
                m_Instance.Init();

            }


            return m_Instance;

        }

    }


    protected virtual void Awake()

    {
        if(m_Instance == null)

        {

            m_Instance = this as T;

        }

    }


    public virtual void Init()

    {

    }



    void OnApplicationQuit()

    {

        m_Instance = null;

    }


    public virtual void OnDisable()

    {

        // Because the reference is cleared on disable, the next read of instance searches for a T
        // or creates one again.
        m_Instance = null;


    }


    protected virtual void OnDestroy()

    {

        return;        

    }

}
