/// <summary>
/// 战斗状态基类（虽以 I 开头，但它是抽象类，子类通过 base(name) 传入状态名）
/// </summary>
public abstract class IBattleState
{
    /// <summary>
    /// The name is fixed when the state is constructed, and BattleFSM prints it when it switches
    /// states.
    /// </summary>
    private string stateName;
    public string StateName { get { return stateName; } }

    protected IBattleState(string name)
    {
        stateName = name;
    }

    //进入状态
    public virtual void StateStart()
    {
    }

    /// <summary>
    /// Every phase method is empty by default, so a subclass overrides only the phases it needs.
    /// </summary>
    public virtual void StateUpdate()
    {
    }

    public virtual void StateFixedUpdate()
    {
    }

    public virtual void StateLateUpdate()
    {
    }

    //离开状态
    public virtual void StateEnd()
    {
    }

    public virtual void OnGUI()
    {
    }
}
