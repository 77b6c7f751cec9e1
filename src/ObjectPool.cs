/*
 * Reuses objects of any class, one pool (a list of idle objects) per type. GetObject hands out an
 * idle object of the type when there is one, else makes one with the creator registered for the
 * type (the type's static Creator: pt_conf registers every incoming message, Registers the other
 * pooled classes), else with the type's constructor. GetResetObject also calls the object's
 * IPoolObject.Reset, so it comes back empty. DisposeObject gives an object back to its type's
 * pool. The socket's receive thread takes and returns objects too, so every pool access is locked.
 */
using System;
using System.Collections.Generic;

public class ObjectPool
{
    private static Dictionary<Type, List<object>> mPools = new Dictionary<Type, List<object>>();
    private static Dictionary<Type, Func<object>> mCreators = new Dictionary<Type, Func<object>>();

    /// <summary>
    /// Registers the creators of the pooled classes that are not messages.
    /// </summary>
    public static void Registers()
    {
        RegisterCreator(typeof(ByteArray), ByteArray.Creator);
        RegisterCreator(typeof(AssetLoader), AssetLoader.Creator);
        RegisterCreator(typeof(SkillCDTimer), SkillCDTimer.Creator);
        RegisterCreator(typeof(AnimationStateQueueInfo), AnimationStateQueueInfo.Creator);
        RegisterCreator(typeof(CoroutineManager.CorotineInfo), CoroutineManager.CorotineInfo.Creator);
        RegisterCreator(typeof(MaterialModifyMgr.MaterialModify), MaterialModifyMgr.MaterialModify.Creator);
        RegisterCreator(typeof(MaterialUpdateMgr.MaterialProperties), MaterialUpdateMgr.MaterialProperties.Creator);
    }

    public static void RegisterCreator(Type type, Func<object> creator)
    {
        lock (mPools)
        {
            mCreators[type] = creator;
        }
    }

    /// <summary>
    /// args are the constructor arguments, used only when the type has no creator.
    /// </summary>
    public static T GetObject<T>(params object[] args)
    {
        return (T)Take(typeof(T), args);
    }

    public static T GetResetObject<T>(params object[] args) where T : IPoolObject
    {
        T obj = (T)Take(typeof(T), args);
        obj.Reset();
        return obj;
    }

    public static object GetResetObject(Type type)
    {
        object obj = Take(type, null);
        ((IPoolObject)obj).Reset();
        return obj;
    }

    public static void DisposeObject(object obj)
    {
        lock (mPools)
        {
            List<object> pool;
            if (!mPools.TryGetValue(obj.GetType(), out pool))
            {
                pool = new List<object>();
                mPools[obj.GetType()] = pool;
            }
            pool.Add(obj);
        }
    }

    /// <summary>
    /// The live pools by type, for the stats screen.
    /// </summary>
    public static Dictionary<Type, List<object>> GetPools()
    {
        return mPools;
    }

    private static object Take(Type type, object[] args)
    {
        Func<object> creator;
        lock (mPools)
        {
            List<object> pool;
            if (mPools.TryGetValue(type, out pool) && pool.Count > 0)
            {
                object obj = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
                return obj;
            }
            mCreators.TryGetValue(type, out creator);
        }
        if (creator != null)
        {
            return creator();
        }
        return Activator.CreateInstance(type, args);
    }
}
