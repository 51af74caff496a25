/*
 * On start, adds the battle type and three random enemy top IDs to the shared BATTLE_INFO
 * dictionary, then shows the preview view; update and end do nothing.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;


public class PreviewPlayerAndEnemyState:IBattleState
{
    private int enemyId_1;
    private int enemyId_2;
    private int enemyId_3;

    private AllEnum.BattleType battleType = AllEnum.BattleType.SingleBattle;

    public PreviewPlayerAndEnemyState(AllEnum.BattleType battleType) : base(BattleModelType.PreviewPlayerAndEnemyState)
    {
        this.battleType = battleType;
    }
    public override void StateStart()
    {
        SaveBattleInfo();

        UIManager.Instance.ShowView(UIManager.Instance.GetView("Prefabs/UI/BattleScene", "PreviewPlayerAndEnemyView"));
    }

    public override void StateUpdate()
    {
    }

    public override void StateEnd()
    {
    }

    private void SaveBattleInfo()
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)TempMessage.Get("BATTLE_INFO", null);

        if (dict != null)
        {
            dict["battletype"] = battleType;
            // Each ID falls between 1 and 45 inclusive, and the three may repeat.
            enemyId_1 = Random.Range(1, 46);
            enemyId_2 = Random.Range(1, 46);
            enemyId_3 = Random.Range(1, 46);
            dict["enemy_gyroId_1"] = enemyId_1;
            dict["enemy_gyroId_2"] = enemyId_2;
            dict["enemy_gyroId_3"] = enemyId_3;
        }

        // Writes the entry back even when no dictionary existed, in which case nothing is added.
        TempMessage.Set("BATTLE_INFO", dict);
    }
}
