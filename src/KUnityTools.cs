/*
 * Sets a layer on an object and, by recursing depth-first, on every descendant under it at any
 * depth.
 */
using UnityEngine;

/// <summary>
/// Unity 常用工具
/// </summary>
public static class KUnityTools
{
    /// <summary>
    /// 修改物体及其所有子物体的层级
    /// </summary>
    public static void ChangeGameObjectLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform trans = go.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            ChangeGameObjectLayer(trans.GetChild(i).gameObject, layer);
        }
    }
}
