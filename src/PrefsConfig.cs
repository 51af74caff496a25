/*
 * Stores bools in PlayerPrefs as ints. Reading treats only 1 as true, so a stored 2 reads false.
 */
using UnityEngine;

/// <summary>
/// 本地设置，存在 PlayerPrefs 中（bool 存为 1/0）
/// </summary>
public static class PrefsConfig
{
    public static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
