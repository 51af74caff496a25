/// <summary>
/// 游戏运行时的全局数据（不存档）
/// </summary>
public static class GameData
{
    /// <summary>
    /// 当前选中要修复的陀螺ID，-1 表示没有
    /// </summary>
    public static int CurrentSelectFixGyroID = -1;
}
