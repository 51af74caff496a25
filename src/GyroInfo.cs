/*
 * Holds a piece's death flag and its player or enemy data.
 */
using UnityEngine;

public class GyroInfo : MonoBehaviour
{
    public bool isDeath;    // 死亡
    public UserGyroInfo userGyroInfo;   // 用户陀螺信息
    public GyroBaseInfo enemyGyroInfo;  // 敌人陀螺信息
}
