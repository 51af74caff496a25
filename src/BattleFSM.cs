/*
 * Holds one current battle state and passes each Update, FixedUpdate and LateUpdate call on to it.
 * SwitchState ends the old state before it starts the new one, and while the state is null every
 * call does nothing.
 */
using UnityEngine;

/// <summary>
/// 战斗状态机：同一时间只有一个当前状态，由 BattleControl 每帧驱动
/// </summary>
public class BattleFSM
{
    private IBattleState currentState;

    /// <summary>
    /// 切换状态：先结束当前状态，再开始新状态
    /// </summary>
    public void SwitchState(IBattleState state)
    {
        if (currentState != null)
        {
            currentState.StateEnd();
        }
        // The new state is stored before StateStart runs, so a SwitchState made from inside
        // StateStart replaces it as expected.
        currentState = state;
        Debug.LogFormat("切换战斗状态 {0}", state == null ? "null" : state.StateName);
        if (currentState != null)
        {
            currentState.StateStart();
        }
    }

    public void StateUpdate()
    {
        if (currentState != null)
        {
            currentState.StateUpdate();
        }
    }

    public void StateFixedUpdate()
    {
        if (currentState != null)
        {
            currentState.StateFixedUpdate();
        }
    }

    public void StateLateUpdate()
    {
        if (currentState != null)
        {
            currentState.StateLateUpdate();
        }
    }
}
