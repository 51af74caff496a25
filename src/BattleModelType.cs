/// <summary>
/// String names for battle modes and states. The battle states pass them to their base.
/// </summary>
public class BattleModelType
{
    public const string SingleBattle = "SingleBattle";
    public const string MultiplayerBattle = "MultiplayerBattle";
    public const string BattleEndState = "BattleEndState";
    public const string LancherGyroState = "LancherGyroState";
    public const string PreviewPlayerAndEnemyState = "PreviewPlayerAndEnemyState";
}
