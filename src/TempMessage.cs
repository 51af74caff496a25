using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 临时消息 一次性消息对象
/// </summary>
public class TempMessage
{
    /// <summary>
    /// Valid keys are the public fields of TempMsgKey; keyList is filled lazily on the first Set or
    /// Get.
    /// </summary>
    static Dictionary<string, object> msgDict = new Dictionary<string, object>();
    static List<string> keyList = new List<string>();
    /// <summary>
    /// Stores a value under a key that must be a TempMsgKey value. An unknown key only logs an
    /// error, and a later Set overwrites the earlier value.
    /// </summary>
    public static void Set(string strKey, object objValue)
    {
        if (keyList.Count == 0)
        {
            getAllKey();
        }
        if (!keyList.Contains(strKey))
        {
            Debug.LogError("TempMsgKey 不存在对应的Key值" + strKey);
            return;
        }

        if (msgDict.ContainsKey(strKey))
        {
            msgDict[strKey] = objValue;
        }
        else
        {
            msgDict.Add(strKey, objValue);
        }


    }
    public static object Get(string strKey, object defaultValue = default)
    {
        if (keyList.Count == 0)
        {
            getAllKey();
        }
        if (!keyList.Contains(strKey))
        {
            Debug.LogError("TempMsgKey 不存在对应的Key值" + strKey);
            return defaultValue;
        }

        object obj = defaultValue;
        // Reading does not remove the value, so it stays until overwritten. An unset key and an
        // unknown key both return defaultValue.
        if (msgDict.ContainsKey(strKey))
        {
            obj = msgDict[strKey];
        }
        return obj;
    }

    public static T Get<T>(string strKey, T defaultValue = default(T))
    {
        // A missing or null value yields defaultValue; for example, Get<int> on an unset key
        // returns 0 when no defaultValue is passed.
        T t = defaultValue;
        object res = null;
        try
        {
            res = Get(strKey);
            if (res != null)
            {
                t = (T)res;
            }
        }
        catch (InvalidCastException e)
        {
            // A stored value of another type is logged and defaultValue is returned instead of
            // throwing.
            Debug.LogErrorFormat("TempMessage Key值为{0} 对应类型为{1} 但是获取类型为{2}", strKey, res.GetType(), typeof(T));
            Debug.LogError(e.ToString());
        }
        return t;
    }
    private static void getAllKey()
    {
        // GetFields returns public fields, constants included, so every public const string added
        // here becomes a valid key without other changes.
        var fields = typeof(TempMsgKey).GetFields();
        foreach (var item in fields)
        {
            // Every public field must be a static string, or this cast fails.
            keyList.Add((string)item.GetValue(null));
        }
    }
}
