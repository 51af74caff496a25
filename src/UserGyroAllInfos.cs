/*
 * A serializable container for the player's gyro entries, held in a list that starts out empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
/// <summary>
/// 玩家陀螺信息 组合
/// </summary>
public class UserGyroAllInfos
{
    public List<UserGyroInfo> InfosList = new List<UserGyroInfo>();

    public UserGyroAllInfos()
    {
        InfosList = new List<UserGyroInfo>();
    }
}
