/*
 * Lets JsonUtility store a dictionary. Before serializing, it copies the entries into parallel key
 * and value lists. After deserializing, it rebuilds a new dictionary from those lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 可被 JsonUtility 序列化的字典：序列化前拆成键、值两个列表，反序列化后再合成字典
/// </summary>
[Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    private List<TKey> keys;
    [SerializeField]
    private List<TValue> values;

    private Dictionary<TKey, TValue> target;

    public SerializationDictionary()
    {
        target = new Dictionary<TKey, TValue>();
    }

    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        // The dictionary passed in is wrapped, not copied, so ToDictionary returns that same
        // object until a deserialize replaces it.
        this.target = target;
    }

    public Dictionary<TKey, TValue> ToDictionary()
    {
        return target;
    }

    public void OnBeforeSerialize()
    {
        // Keys and Values enumerate in the same order, so the item at each index in both lists
        // forms a pair.
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // 缺少列表时为空字典；键值数量不一致时按较短的一方合成
        int count = (keys == null || values == null) ? 0 : Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (int i = 0; i < count; i++)
        {
            // The indexer is used instead of Add, so a repeated key keeps its last value instead
            // of throwing.
            target[keys[i]] = values[i];
        }
    }
}
