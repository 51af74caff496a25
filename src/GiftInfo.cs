/*
 * Serializable description of one gift: its day, type, gold and optional skin or design base info,
 * with a count that defaults to one.
 */
using System;
using UnityEngine;
using AllEnum;

[Serializable]
public class GiftInfo
{
    public int Day;
    public GiftType type;
    public int Gold;
    public GyroSkinBaseInfo skinInfo;
    public GyroDesignBaseInfo designInfo;

    public int Count = 1;
    public bool haveAccess = false;
}
