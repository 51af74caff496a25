/*
 * Shows the pre-battle lineup. On enable it reads BATTLE_INFO and the player's three saved gyro
 * slots, then spawns gyro models into the single or multiplayer panel with their names. After
 * three seconds it switches battle control to LancherGyroState with the battle type and closes
 * itself. Spawned models are tracked in two lists and destroyed on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 玩家与敌人对战前的预览界面
/// </summary>
public class PreviewPlayerAndEnemyView : ViewClass
{
    public GameObject singlePanel;
    public GameObject multyPanel;
    public Animator _anim;
    /// <summary>
    /// These lists own the models spawned for the preview; OnDisable destroys and empties them.
    /// </summary>
    List<GameObject> playerList = new List<GameObject>();
    List<GameObject> enemyList = new List<GameObject>();

    private Dictionary<string, object> battleInfo;
    private AllEnum.BattleType battleType;
    private int enemyId_1;
    private int enemyId_2;
    private int enemyId_3;
    private int playerId_1;
    private int playerId_2;
    private int playerId_3;
   
    private void OnEnable()
    {
        singlePanel.SetActive(false);
        multyPanel.SetActive(false);
        // Enemy IDs come from BATTLE_INFO and must be stored as boxed ints; player IDs come from
        // the saved slot selections.
        battleInfo = (Dictionary<string, object>)TempMessage.Get("BATTLE_INFO");
        battleType = ((AllEnum.BattleType)battleInfo["battletype"]);
        enemyId_1 = (int)battleInfo["enemy_gyroId_1"];
        enemyId_2 = (int)battleInfo["enemy_gyroId_2"];
        enemyId_3 = (int)battleInfo["enemy_gyroId_3"];
        playerId_1 = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_1;
        playerId_2 = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_2;
        playerId_3 = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().LastSelectGyro_3;
        // Any other battle type leaves both panels hidden and starts no timer, so the view does
        // not close itself.
        switch (battleType) {
            case AllEnum.BattleType.SingleBattle:
                ShowSingleBattle();
                break;
            case AllEnum.BattleType.MultiplayerBattle:
                ShowMultyBattle();
                break;
        }
    }


    private void OnDisable()
    {

        // Destroying and clearing here lets the next enable start from empty lists, which the
        // fixed indexes in the Show methods rely on.
        for (int i = 0; i < enemyList.Count; i++)
        {
            Destroy(enemyList[i]);
        }

        for (int i = 0; i < playerList.Count; i++)
        {
            Destroy(playerList[i]);
        }
        enemyList.Clear();
        playerList.Clear();
    }


    public void ShowSingleBattle() {

        singlePanel.SetActive(true);
      

        // Index 0 is the model added here because OnDisable left the list empty.
        playerList.Add(MMOSingleton<GenerateManager>.Instance.GetUserGyroByID(playerId_1));
        playerList[0].transform.SetParent(singlePanel.transform.Find("PlayerPos/GyroPos").transform);
        playerList[0].transform.localPosition = new Vector3(-15f, -225f, 0);
        playerList[0].transform.eulerAngles = new Vector3(15f, 90, 0f);
        playerList[0].transform.localScale = Vector3.one * 350;
        // Layer 5 is Unity's built-in UI layer, so the 3D model is moved onto the same layer as
        // the panel.
        KUnityTools.ChangeGameObjectLayer(playerList[0], 5);

        // Player names come from the user's gyro data by saved ID, while the enemy name below
        // comes from static gyro data by enemy ID.
        UserGyroInfo userGyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(playerId_1, AllEnum.GyroType.Player);

        singlePanel.transform.Find("PlayerPos/GyroPos/Text").GetComponent<Text>().text = userGyroInfo.Name;


        enemyList.Add(MMOSingleton<GenerateManager>.Instance.GetEnemyByID(enemyId_1));
        enemyList[0].transform.SetParent(singlePanel.transform.Find("EnemyPos/GyroPos").transform);
        enemyList[0].transform.localPosition = new Vector3(0, -60, -60);
        enemyList[0].transform.eulerAngles = new Vector3(-15f, 90f, 0f);
        enemyList[0].transform.localScale = Vector3.one * 350;
        KUnityTools.ChangeGameObjectLayer(enemyList[0], 5);
        GyroBaseInfo gyroInfo = Singleton<StaticDataRoot>.Instance.GetGyroData().GetInfoById(enemyId_1);

        singlePanel.transform.Find("EnemyPos/GyroPos/Text").GetComponent<Text>().text = gyroInfo.Name;

        // The timer closes the view after 3 s without waiting for input.
        WaitTimeManager.WaitTime(3.0f, () => { CloseViewAndStartLancherState(); });
    }

    public void ShowMultyBattle()
    {
        multyPanel.SetActive(true);
        // Model i goes under child i of PlayerPos and EnemyPos, so each needs at least three
        // children, each with a Text child.
        int[] playerIDList = new int[3] {playerId_1,playerId_2,playerId_3};
        for (int i = 0; i < 3;i++) {
            playerList.Add(MMOSingleton<GenerateManager>.Instance.GetUserGyroByID(playerIDList[i]));
            playerList[i].transform.SetParent(multyPanel.transform.Find("PlayerPos").GetChild(i));
            playerList[i].transform.localPosition = Vector3.zero;
            playerList[i].transform.eulerAngles = new Vector3(15f, 90, 0f);
            // Multiplayer models use scale 200 instead of the single panel's 350 to fit three per
            // side.
            playerList[i].transform.localScale = Vector3.one * 200;
            KUnityTools.ChangeGameObjectLayer(playerList[i], 5);
            UserGyroInfo userGyroInfo = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(playerIDList[i], AllEnum.GyroType.Player);
            multyPanel.transform.Find("PlayerPos").GetChild(i).Find("Text").GetComponent<Text>().text = userGyroInfo.Name;
        }

        int[] enemyIDList = new int[3] { enemyId_1, enemyId_2, enemyId_3 };
        for (int i = 0; i < 3; i++)
        {
            enemyList.Add(MMOSingleton<GenerateManager>.Instance.GetEnemyByID(enemyIDList[i]));
            enemyList[i].transform.SetParent(multyPanel.transform.Find("EnemyPos").GetChild(i));
            enemyList[i].transform.localPosition = Vector3.zero;
            enemyList[i].transform.eulerAngles = new Vector3(-15f, 90, 0f);
            enemyList[i].transform.localScale = Vector3.one * 200;
            KUnityTools.ChangeGameObjectLayer(enemyList[i], 5);
            GyroBaseInfo gyroInfo = Singleton<StaticDataRoot>.Instance.GetGyroData().GetInfoById(enemyIDList[i]);
            multyPanel.transform.Find("EnemyPos").GetChild(i).Find("Text").GetComponent<Text>().text = gyroInfo.Name;
        }

        WaitTimeManager.WaitTime(3.0f, () => { CloseViewAndStartLancherState(); });

    }

    /// <summary>
    /// 关闭预览界面,打开引射界面以及开启引射陀螺战斗状态
    /// </summary>
    public void CloseViewAndStartLancherState() {
        // The state is switched before the view closes, using the battle type read in OnEnable.
        MMOSingleton<BattleControl>.Instance.SwitchState(new LancherGyroState(battleType));
        MMOSingleton<UIManager>.Instance.CloseView(gameObject);
    }
}
