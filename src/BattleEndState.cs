/// <summary>
/// Battle FSM state for the battle's end; its start, update and end hooks do nothing.
/// </summary>
public class BattleEndState : IBattleState
{
    public BattleEndState() : base(BattleModelType.BattleEndState)
    {
    }

    public override void StateStart()
    {
    }

    public override void StateUpdate()
    {
    }

    public override void StateEnd()
    {
    }
}
