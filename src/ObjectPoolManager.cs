/*
 * Owns named ObjectPools and gives out instances that return to their pool on a timer. CreatePool
 * sets this object's transform as the pool root. GetObject places and activates an instance, then
 * starts a coroutine that recycles it after lifeTime seconds. Because a pool can hand back an
 * instance that is still in use, any pending recycle for that object is stopped first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池管理器：按名字管理对象池，池中实例挂在本物体下，随场景一起销毁
/// </summary>
public class ObjectPoolManager : MMOSingleton<ObjectPoolManager>
{
    private Dictionary<string, ObjectPool> poolDict = new Dictionary<string, ObjectPool>();
    //每个实例的自动回收协程，实例被提前复用时停止旧的
    private Dictionary<GameObject, Coroutine> recycleDict = new Dictionary<GameObject, Coroutine>();

    /// <summary>
    /// 创建对象池，同名的池已存在时返回已有的池
    /// </summary>
    public T CreatePool<T>(string poolName) where T : ObjectPool, new()
    {
        ObjectPool pool;
        if (poolDict.TryGetValue(poolName, out pool))
        {
            // If the existing pool is of a different class, the as cast gives null.
            return pool as T;
        }
        T newPool = new T();
        newPool.Name = poolName;
        newPool.Root = transform;
        poolDict.Add(poolName, newPool);
        return newPool;
    }

    /// <summary>
    /// 从池中取出一个物体放到 pos 并激活，lifeTime 秒后自动回收
    /// </summary>
    public GameObject GetObject(string poolName, Vector3 pos, float lifeTime)
    {
        ObjectPool pool;
        if (!poolDict.TryGetValue(poolName, out pool))
        {
            Debug.LogErrorFormat("对象池 {0} 不存在", poolName);
            return null;
        }

        GameObject go = pool.GetObject();
        if (go == null)
        {
            return null;
        }
        go.transform.position = pos;
        go.SetActive(true);

        Coroutine coroutine;
        // Without this stop, the old timer could recycle an instance that was just given out
        // again.
        if (recycleDict.TryGetValue(go, out coroutine))
        {
            StopCoroutine(coroutine);
        }
        // The coroutine runs on this component, so its timers stop if this object is disabled or
        // destroyed.
        recycleDict[go] = StartCoroutine(RecycleLater(pool, go, lifeTime));
        return go;
    }

    private IEnumerator RecycleLater(ObjectPool pool, GameObject go, float lifeTime)
    {
        yield return new WaitForSeconds(lifeTime);
        // The entry is removed before recycling, so the dictionary only holds timers that are
        // still pending.
        recycleDict.Remove(go);
        pool.RecycleObject(go);
    }
}
