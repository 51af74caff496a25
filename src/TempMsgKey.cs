/// <summary>
/// 记录对应到的key值
/// </summary>
public class TempMsgKey
{
    /// <summary>
    /// 测试用
    /// </summary>
    public const string TEST = "WEALTH_SHOW_INFO";
    /// <summary>
    /// 点击某地点时简略信息气泡
    /// </summary>
    public const string SCENE_MESSAGE_TIP_INFO = "SCENE_MESSAGE_TIP_INFO";
    /// <summary>
    /// 从场景跳转配置页面的信息
    /// </summary>
    public const string GENERATE_GYRO_INFO = "GENERATE_GYRO_INFO";
    /// <summary>
    /// 从场景跳转战斗页面的信息
    /// </summary>
    public const string BATTLE_INFO = "BATTLE_INFO";
}


/// <summary>
/// 记录对应到的key值
/// </summary>
public class TempMsgValue
{
    /// <summary>
    /// 地点id
    /// </summary>
    public const string place_id = "place_id";
    /// <summary>
    /// 战斗的类型，PvE或PvP（对应枚举）
    /// </summary>
    public const string battle_type = "battletype";
    /// <summary>
    /// 当前地标的位置
    /// </summary>
    public const string point_position = "point_position";
    /// <summary>
    /// 当前方向
    /// </summary>
    public const string direction = "direction";
    /// <summary>
    /// 离当前地标的距离
    /// </summary>
    public const string magnitude = "magnitude";
    /// <summary>
    /// 玩家三只陀螺的信息
    /// </summary>
    public const string player_gyroId_1 = "player_gyroId_1";
    public const string player_gyroId_2 = "player_gyroId_2";
    public const string player_gyroId_3 = "player_gyroId_3";
    /// <summary>
    /// 敌方三只陀螺的信息
    /// </summary>
    public const string enemy_gyroId_1 = "enemy_gyroId_1";
    public const string enemy_gyroId_2 = "enemy_gyroId_2";
    public const string enemy_gyroId_3 = "enemy_gyroId_3";
    /// <summary>
    /// 获胜方
    /// </summary>
    public const string winner = "winner";
    /// <summary>
    /// 失败方
    /// </summary>
    public const string loser = "loser";
    /// <summary>
    /// 所花长时间
    /// </summary>
    public const string battle_time = "battle_time";
}
