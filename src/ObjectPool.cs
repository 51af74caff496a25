/*
 * Reuses instances of one prefab. Free instances queue up in recycle order, and used ones are kept
 * oldest first. When none is free and MaxCount are already out, the oldest used instance is handed
 * out again without being recycled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：缓存 Prefab 的实例。取出时优先复用回收的实例，没有时在 MaxCount 以内新建，
/// 达到 MaxCount 时复用最早取出的实例
/// </summary>
public class ObjectPool
{
    public string Name;
    public GameObject Prefab;
    public int MaxCount = 20;
    //新建实例的父节点
    public Transform Root;

    //已回收、未激活的实例
    private Queue<GameObject> freeQueue = new Queue<GameObject>();
    //正在使用的实例，最早取出的在前
    private List<GameObject> usedList = new List<GameObject>();

    public GameObject GetObject()
    {
        GameObject go = null;
        // 被外部销毁的实例直接丢弃
        while (go == null && freeQueue.Count > 0)
        {
            go = freeQueue.Dequeue();
        }
        // Instances destroyed elsewhere are purged so they do not count toward MaxCount.
        usedList.RemoveAll(used => used == null);

        if (go == null)
        {
            // With MaxCount 0 and nothing in use, one instance is still created because of the
            // empty-list check.
            if (usedList.Count < MaxCount || usedList.Count == 0)
            {
                if (Prefab == null)
                {
                    Debug.LogErrorFormat("对象池 {0} 没有设置 Prefab", Name);
                    return null;
                }
                go = Object.Instantiate(Prefab, Root);
            }
            else
            {
                // The reused instance is not deactivated. It moves from the front to the back of
                // the list and is returned while still active.
                go = usedList[0];
                usedList.RemoveAt(0);
            }
        }

        // Every handed-out instance goes to the back, so the front always holds the one taken out
        // longest ago.
        usedList.Add(go);
        return go;
    }

    /// <summary>
    /// 回收实例：失活后放回池中
    /// </summary>
    public void RecycleObject(GameObject go)
    {
        // Only instances still listed as used are recycled. A second recycle of the same object,
        // or one stolen back for reuse, does nothing.
        if (go == null || !usedList.Remove(go))
        {
            return;
        }
        go.SetActive(false);
        freeQueue.Enqueue(go);
    }
}
