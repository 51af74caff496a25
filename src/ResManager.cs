/*
 * Loads assets from Resources by extensionless path, joining a directory and a name with "/". On a
 * miss it logs a warning that names the path and type, and returns null.
 */
using UnityEngine;

/// <summary>
/// 资源管理器：从 Resources 目录加载预制体和资源，路径不带扩展名
/// </summary>
public class ResManager : Singleton<ResManager>
{
    /// <summary>
    /// 获取预制体，返回的是资源本身，需要 Instantiate 后使用
    /// </summary>
    public GameObject GetPrefab(string path)
    {
        return GetRes<GameObject>(path);
    }

    public GameObject GetPrefab(string dirPath, string name)
    {
        return GetPrefab(dirPath + "/" + name);
    }

    /// <summary>
    /// 获取资源，找不到时返回 null 并给出警告
    /// </summary>
    public T GetRes<T>(string path) where T : Object
    {
        // A miss only produces a warning, so every caller must handle a null result.
        T res = Resources.Load<T>(path);
        if (res == null)
        {
            Debug.LogWarningFormat("资源加载失败 {0} <{1}>", path, typeof(T));
        }
        return res;
    }

    public T GetRes<T>(string dirPath, string name) where T : Object
    {
        return GetRes<T>(dirPath + "/" + name);
    }
}
