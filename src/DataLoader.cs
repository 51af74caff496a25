/*
 * Dispatches loading and saving to the binary or JSON serializer according to the requested
 * format, and is reached through the singleton's Instance.
 */
using UnityEngine;

/// <summary>
/// 数据加载类
/// </summary>
public class DataLoader : Singleton<DataLoader>
{
    public T Load<T>(string filePath, string fileName, AllEnum.SerializaedType type, bool isResPath = true) where T : class
    {
        T t = null;
        // An enum value with no case here leaves t null, and Save likewise does nothing for it.
        switch (type)
        {
            case AllEnum.SerializaedType.Binary:
                t = BinarySerializaed.Load<T>(filePath, fileName, isResPath);
                break;
            case AllEnum.SerializaedType.Json:
                t = JsonSerializaed.Load<T>(filePath, fileName, isResPath);
                break;
        }
        return t;
    }

    public void Save<T>(T t, string filePath, string fileName, AllEnum.SerializaedType type) where T : class
    {
        switch (type)
        {
            case AllEnum.SerializaedType.Binary:
                BinarySerializaed.Save<T>(t, filePath, fileName);
                break;
            case AllEnum.SerializaedType.Json:
                JsonSerializaed.Save<T>(t, filePath, fileName);
                break;
        };
    }
}
