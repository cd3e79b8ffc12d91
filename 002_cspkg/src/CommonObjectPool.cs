/*
 * Keeps static per-type lists of reusable objects. RecycleObject files an object under its runtime
 * type, SpawnObject<T> returns the most recently filed one for typeof(T) or a new one, and
 * ShutDown empties every list.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class CommonObjectPool
{
    public CommonObjectPool()
    {
    }

    private static Dictionary<Type, List<object>> objectPools =
        new Dictionary<Type, List<object>>();

    public static T SpawnObject<T>() where T : new()
    {
        var objType = typeof(T);
        if (objectPools.ContainsKey(objType))
        {
            var pool = objectPools[objType];
            if (pool != null && pool.Count > 0)
            {
                // pick up the last one
                int index = pool.Count - 1;
                var pickedValue = pool[index];
                pool.RemoveAt(index);
                return (T)pickedValue;
            }
        }

        T val = default(T);
        // For a value type, default(T) is never null, so with an empty pool the default value is
        // returned, for example 0 for int.
        if (val != null)
        {
            val = default(T);
            return val;
        }

        return Activator.CreateInstance<T>();
    }

    public static void RecycleObject(object obj)
    {
        if (obj == null)
        {
            return;
        }
        var objType = obj.GetType();
        if (!objectPools.ContainsKey(objType))
        {
            objectPools.Add(objType, new List<object>());
        }
        var pool = objectPools[objType];
        // Contains stops one object from being filed twice; SpawnObject<T> finds an object only
        // when T is exactly its runtime type.
        if (pool != null && !pool.Contains(obj))
        {
            pool.Add(obj);
        }
    }

    public static void ShutDown()
    {
        if (objectPools != null)
        {
            objectPools.Clear();
        }
    }
}
