/*
 * Writes an object to a file with BinaryFormatter and reads it back, either from a file or from a
 * Unity Resources asset. Every file path gets the fixed extension appended, so callers pass paths
 * without it. The two-part overloads only join a directory and a file name with "/" before
 * delegating. Save and the file branch of Load log and rethrow any exception, while a missing file
 * or asset yields null.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class BinarySerializaed
{
    /// <summary>
    /// Appended to every file path but not to Resources paths, which Unity loads without an
    /// extension; for example Save(t, "Data", "User") writes Data/User.bytes.
    /// </summary>
    static private string extension = ".bytes";

    /// <summary>
    /// 序列化
    /// </summary>
    public static void Save<T>(T t, string path) where T : class
    {
        // The directory is requested before the stream opens, because FileMode.Create makes the
        // file but not any missing folders.
        FileTool.CreateDirectory(path, true);

        try
        {
            using FileStream fileStream = new FileStream(path + extension, System.IO.FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(fileStream, t);
            fileStream.Close();
            Debug.Log(string.Format("[二进制序列化保存成功 ] Save<{0}> {1}", typeof(T), path + extension));
        }
        catch (System.Exception e)
        {
            Debug.LogErrorFormat("文件路径 {1}  \n  序列化异常{0} :", e, path);
            throw;
        }
    }

    /// <summary>
    /// 序列化
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dirPath"></param>
    /// <param name="fileName"></param>
    /// <param name="t"></param>
    public static void Save<T>(T t, string dirPath, string fileName) where T : class
    {
        Save(t, dirPath + "/" + fileName);
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    public static T Load<T>(string path, bool isResPath = false) where T : class
    {
        if (isResPath)
        {
            // Resources loads by asset path. A missing asset, or an object that is not a T, gives
            // null. This branch has no catch, so deserialization errors reach the caller unlogged.
            TextAsset textAsset = Resources.Load(path) as TextAsset;
            if (textAsset == null)
            {
                return null;
            }

            MemoryStream stream = new MemoryStream(textAsset.bytes);
            BinaryFormatter bf = new BinaryFormatter();

            var info = bf.Deserialize(stream) as T;
            stream.Close();
            return info;
        }
        else
        {
            if (File.Exists(path + extension))
            {
                try
                {
                    using FileStream fileStream = new FileStream(path + extension, FileMode.Open);
                    BinaryFormatter bf = new BinaryFormatter();
                    var info = bf.Deserialize(fileStream) as T;
                    fileStream.Close();
                    Debug.Log(string.Format("[二进制文件加载成功 ] Load<{0}> {1}", typeof(T), path + extension));
                    return info;
                }
                catch (System.Exception e)
                {
                    Debug.LogErrorFormat("文件路径 {1}  \n  反序列化异常{0} :", e, path);
                    throw;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    public static T Load<T>(string dirPath, string fileName, bool isResPath = true) where T : class
    {
        // Unlike the single-path overload, this one defaults isResPath to true.
        return Load<T>(dirPath + "/" + fileName, isResPath);
    }
}
