/*
 * Keeps, for each string key, a stack of prebuilt objects plus the factory and batch size that
 * made them. CreateObjectPool fills a stack once, pop takes from it and refills one batch when it
 * is empty, and push returns objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoolBase<T> where T : class
{
    public delegate T Func();

    public Dictionary<string, Stack<T>> objects_map = new Dictionary<string, Stack<T>>();
    public Dictionary<string, short> objects_map_count = new Dictionary<string, short>();

    Dictionary<string, Func> create_fns = new Dictionary<string, Func>();

    public PoolBase()
    {

    }

    /// <summary>
    /// count => 몇개, name => 리소스 이름, Func = 어떤 걸 생성할지.
    /// </summary>
    /// <param name="count"></param>
    /// <param name="name"></param>

    public void CreateObjectPool(short count, string name, Func fn)
    {
        create_fns[name] = fn;

        Stack<T> temp = new Stack<T>(count);
        // Each name can be registered only once; Add throws on a repeat.
        objects_map.Add(name, temp);
        objects_map_count.Add(name, count);

        allocate(name);
    }

    private void allocate(string name)
    {


        for (int i = 0; i < objects_map_count[name]; i++)
        {
            objects_map[name].Push(create_fns[name]());
        }
    }

    public T pop(string name)
    {
        // An empty stack gets another batch of the registered count. With a count of zero, Pop
        // still finds the stack empty and throws.
        if (objects_map[name].Count <= 0)
        {
            allocate(name);
        }
        return objects_map[name].Pop();
    }

    public void push(T obj, string name)
    {
        objects_map[name].Push(obj);
    }


}
