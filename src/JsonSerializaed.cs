/*
 * Saves and loads objects as JSON through JsonUtility. Save always writes to a file under dirPath.
 * Load reads either a Resources TextAsset or a file on disk, and returns null when the source is
 * missing.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Json 序列化（JsonUtility），与 BinarySerializaed 对应
/// </summary>
public static class JsonSerializaed
{
    static private string extension = ".json";

    /// <summary>
    /// 序列化，保存为 dirPath/fileName.json
    /// </summary>
    public static void Save<T>(T t, string dirPath, string fileName) where T : class
    {
        // The directory is created first, so File.WriteAllText does not fail on a missing folder.
        FileTool.CreateDirectory(dirPath, true);
        string path = dirPath + "/" + fileName + extension;
        File.WriteAllText(path, JsonUtility.ToJson(t));
        Debug.Log(string.Format("[Json序列化保存成功 ] Save<{0}> {1}", typeof(T), path));
    }

    /// <summary>
    /// 反序列化。isResPath 为 true 时从 Resources 读取 TextAsset，否则读取 dirPath/fileName.json；
    /// 找不到时返回 null
    /// </summary>
    public static T Load<T>(string dirPath, string fileName, bool isResPath = true) where T : class
    {
        string json;
        if (isResPath)
        {
            // Resources paths have no extension, so the name is used without ".json" here. A file
            // at Resources/Cfg/Gyro.json loads as ("Cfg", "Gyro").
            TextAsset textAsset = Resources.Load<TextAsset>(dirPath + "/" + fileName);
            if (textAsset == null)
            {
                Debug.LogWarningFormat("Json资源不存在 {0}/{1}", dirPath, fileName);
                return null;
            }
            json = textAsset.text;
        }
        else
        {
            string path = dirPath + "/" + fileName + extension;
            if (!File.Exists(path))
            {
                return null;
            }
            json = File.ReadAllText(path);
        }
        // JsonUtility fills only serializable fields. An empty or partial JSON yields an object
        // with default values.
        return JsonUtility.FromJson<T>(json);
    }
}
