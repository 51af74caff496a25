/*
 * Runs a spinning-top battle. StartGame fetches a player top and an enemy top, places each at a
 * random free spot on the ground and switches the game state to Battle. CallGyroCollision moves
 * each non-null top in the shared gyros list with a pull toward the arena centre plus a sideways
 * spin push, adds knock-back from tops it overlaps, and lowers spin speed and slope; a top under
 * either threshold joins pre_die_gyros. PlayPreDieAction keeps draining those tops, and a listed
 * top touching another ends the match through PlayDieAction, which schedules GameOver. GameOver
 * and ExitBattle recycle both tops and clear the lists.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleManager : MMOSingleton<BattleManager>
{
    public int CurrentGyroID { get => currentGyroID; set => currentGyroID = value; }

    /// <summary>
    /// Length of the pull toward the world origin. GetCentripetalVelocity always returns a vector
    /// this long, except for a top exactly at the centre, which gets zero.
    /// </summary>
    private float centripetal_force_magnitude = 1.1f;                 // 向心力大小
    private List<GameObject> gyros = new List<GameObject>();          // 所有陀螺
    private bool isBattle;                                            // 战斗中
    /// <summary>
    /// Tops that crossed the slope or spin threshold. They stay in the gyros loop, and any
    /// collision while listed ends the match.
    /// </summary>
    private List<GameObject> pre_die_gyros = new List<GameObject>();
    /// <summary>
    /// Rebuilt on every PlayPreDieAction pass. A top whose slope and spin both reach zero is added
    /// twice in the same pass.
    /// </summary>
    private List<GameObject> die_gyros = new List<GameObject>();
    private Transform rootTran;
    private GameObject BattleGo;
    private GameObject readyforbattleGo;
    private GameObject EnemyGo;
    private GameObject PlayerGo;
    private string win_name = "";
    private float totalTime;
    private float gameTime;
    private Dictionary<string, object> battleInfo;
    private int max_unit_count = 3;
    /// <summary>
    /// Stays -1 until set. StartGame passes it to CreateUserGyro.
    /// </summary>
    private int currentGyroID = -1;
    private float gameTimer = 1.0f;

    private void Awake()
    {
    }

    private void Start()
    {
    }


    private void Update()
    {
    }

    private void LateUpdate()
    {
    }

    private void OnGUI()
    {
    }

    private void OnDestroy()
    {
    }

    public bool IsBattle { get => isBattle; set => isBattle = value; }

    // 出生位置需要调整一下，否则物体在地形下面会卡住
    private Vector3 GetBornPosition(Transform gyro, Vector3 position)
    {
        // The sphere sweep starts high above the candidate point, so both the ground and any top
        // already standing there are hit.
        RaycastHit[] hits = _CallGyroCollision(gyro, position);
        bool hitOther = false;               // 出生位置就碰到了其他陀螺
        float y = 0;
        Vector3 groundNormal = Vector3.zero;
        // 获取相交点信息
        foreach (var item in hits)
        {
            // A ground hit supplies the spawn height. If several ground hits occur, the last one
            // wins.
            if (item.transform.tag == Utility.GyroUtility.PLACE_TAG)
            {
                // 出生在地皮上
                y = item.point.y;
                groundNormal = item.normal;
            }
            else if (item.transform != gyro.transform)
            {
                // 出生在其他陀螺（非自身）身上
                hitOther = true;
                break;
            }
        }
        if (hitOther)
        {
            // Moves 2 units along x and retries until the spot is clear. For example, a spawn
            // blocked at (1,0,-2) retries at (3,y,-2).
            return GetBornPosition(gyro, new Vector3(position.x + 2, y, position.z));
        }
        float angle = Vector3.Angle(Vector3.up, groundNormal);

        // If no ground was hit, y stays 0.
        return new Vector3(position.x, y, position.z);
    }

    /// <summary>
    /// Coroutine that spawns max_unit_count tops, each at a random free spot, pausing between
    /// spawns.
    /// </summary>
    private IEnumerator CreateGyroToPlay()
    {
        for (int i = 0; i < max_unit_count; i++)
        {
            GameObject tmp_unit_model = Utility.GyroUtility.BulidGyro(string.Format(AssetsPath.PersPath.GYRO_INFO_PERSISTENT_DIR + "/gyro{0}", 0));

            tmp_unit_model.name = string.Format("GyroController{0}", 0);
            gyros.Add(tmp_unit_model);
            // 初始位置
            float width = 2.5f;
            float height = 2.5f;
            Vector3 position = GetBornPosition(tmp_unit_model.transform, new Vector3(UnityEngine.Random.Range(-width, width), 0, UnityEngine.Random.Range(-height, height)));
            tmp_unit_model.transform.position = position;
            tmp_unit_model.GetComponent<GyroController>().BornPosirion = position;
            tmp_unit_model.GetComponent<GyroController>().CurPosirion = position;

            // Spaces the spawns apart by one frame's duration.
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    public void StartGame()
    {
        totalTime = 0;          // 重置总时间
        gameTime = 0;           // 重置游戏时间
        gameTimer = 1.0f;        // 重置时间
        // Each match gets a fresh dictionary. PlayDieAction later writes the loser and time into
        // it.
        battleInfo = new Dictionary<string, object>();

        // Needs a scene object named Root with children Battle and ReadyForBattle.
        rootTran = GameObject.Find("Root").transform;
        BattleGo = rootTran.Find("Battle").gameObject;
        readyforbattleGo = rootTran.Find("ReadyForBattle").gameObject;

        BattleGo.SetActive(true);
        readyforbattleGo.SetActive(false);

        Debug.Log("陀螺 开始 战斗");

        //创建玩家陀螺
        PlayerGo = CreateUserGyro(CurrentGyroID);
        // The player top must carry an AudioSource.
        PlayerGo.GetComponent<AudioSource>().Play();

        PlayerGo.name = "PlayerGyro";
        PlayerGo.transform.Find("tuowei").gameObject.SetActive(true);

        //生成对手陀螺
        EnemyGo = CreateEnemyGyro(Random.Range(1, 4));
        EnemyGo.name = "EnemyGyro";
        EnemyGo.transform.Find("tuowei").gameObject.SetActive(true);

        GameRoot.Instance.GameState = AllEnum.GameStates.Battle;
    }

    /// <summary>
    /// Invoked by name 3.5 seconds after PlayDieAction, which has already set the state to Normal.
    /// </summary>
    public void GameOver()
    {
        //重置工作
        Debug.Log("游戏结束");

        //回收陀螺
        GenerateManager.Instance.RecycleGyro(EnemyGo);
        GenerateManager.Instance.RecycleGyro(PlayerGo);

        UIManager.Instance.ShowView(UIManager.Instance.GetView("Prefabs/UI/BattleScene", "AccountingView"));

        /*---初始化---*/
        gyros.Clear();
        pre_die_gyros.Clear();
        die_gyros.Clear();
    }


    // 退出战斗
    public void ExitBattle()
    {
        // Unlike GameOver, shows no accounting view.
        GameRoot.Instance.GameState = AllEnum.GameStates.Normal;

        Debug.Log("游戏结束");

        //回收陀螺
        GenerateManager.Instance.RecycleGyro(EnemyGo);
        GenerateManager.Instance.RecycleGyro(PlayerGo);

        /*---初始化---*/
        gyros.Clear();
        pre_die_gyros.Clear();
        die_gyros.Clear();

        // Cancels a pending GameOver so it cannot run after the scene reload.
        CancelInvoke();
        KSceneManager.Instance.AsynLoadScene("03.BattleScene");
    }

    // 死亡特效表现
    private void PlayDeathEffect(GameObject target)
    {
        target.transform.GetComponent<GyroEffect>().PlayDeathEffect();
    }

    private GameObject CreateUserGyro(int gyroId)
    {
        GameObject go = GenerateManager.Instance.GetUserGyroByID(gyroId);

        return CreateGyro(go);
    }

    private GameObject CreateEnemyGyro(int gyroId)
    {
        GameObject go = GenerateManager.Instance.GetEnemyByID(gyroId);
        return CreateGyro(go);
    }

    private GameObject CreateGyro(GameObject gyro)
    {
        // Registering the top in gyros puts it into the collision loop. The spawn point is copied
        // into both position fields.
        gyro.GetComponent<GyroController>().enabled = true;
        gyros.Add(gyro);
        // 初始位置
        float width = 2.5f;
        float height = 2.5f;
        // x and z are drawn from -2.5 to 2.5 around the origin.
        Vector3 position = GetBornPosition(gyro.transform, new Vector3(UnityEngine.Random.Range(-width, width), 0, UnityEngine.Random.Range(-height, height)));
        gyro.transform.position = position;
        gyro.GetComponent<GyroController>().BornPosirion = position;
        gyro.GetComponent<GyroController>().CurPosirion = position;

        return gyro;
    }

    // 计算向心力向量
    private Vector3 GetCentripetalVelocity(Transform t)
    {
        // Points from the top to the origin, flattened to the horizontal. For a top at (3,1,4)
        // this gives (-3,0,-4), which normalizes to (-0.6,0,-0.8) and is scaled to
        // (-0.66,0,-0.88).
        Vector3 velocity = Vector3.zero - t.position;
        velocity.y = 0;
        
        return velocity.normalized * centripetal_force_magnitude;
    }


    /*- 传入陀螺：
     * 1. 计算向心力向量。
     * 2. 叠加反方向自转力，计算自转向量。*/
    private Vector3 CallGyroVelocity(Transform gyro)
    {
        /*- 计算向心力向量 -*/
        Vector3 centripetalVelocity = GetCentripetalVelocity(gyro.transform);

        /*- 计算陀螺自转力向量 -*/
        GyroController gc = gyro.GetComponent<GyroController>();
        Vector3 up = Vector3.up;
        // Crossing the inward direction with up gives a horizontal tangent, so the top circles the
        // centre. For example, inward (-1,0,0) gives (0,0,-1), which is then scaled by
        // gc.Velocity.
        Vector3 spinVelocity = Vector3.Cross(centripetalVelocity.normalized, up).normalized * gc.Velocity;

        return centripetalVelocity + spinVelocity;
    }

    /* 陀螺碰撞计算 */
    // 根据陀螺碰撞处理计算后的力
    private void CallGyroCollision()
    {
        float posY = 0;

        for (int i = 0; i < gyros.Count; i++)
        {
            if (gyros[i] == null)
            {
                continue;
            }
            Vector3 target_velocity = CallGyroVelocity(gyros[i].transform);
            Transform currentGyroTf = gyros[i].transform;
            RaycastHit[] hits = _CallGyroCollision(currentGyroTf);
            Vector3 other_velocity = Vector3.zero;

            GyroController controller = gyros[i].GetComponent<GyroController>();
            GyroUnit currentGyroUnit = gyros[i].transform.Find("Gyro").GetComponent<GyroUnit>();

            for (int j = 0; j < hits.Length; j++)
            {
                // Skips ground hits and the sweep's hit on the top itself.
                if (hits[j].transform.tag == Utility.GyroUtility.PLACE_TAG || hits[j].transform == gyros[i].transform)
                {
                    continue;
                }
                //如果死亡陀螺在与别的陀螺碰撞 直接判定死亡
                if (pre_die_gyros.Contains(gyros[i]))
                {
                    Debug.Log("CallGyroCollision直接判断死亡");
                    PlayDieAction(gyros[i]);
                    return;
                }
                PlayDamagedSfx(gyros[i].transform);
                // The hit object must carry a GyroController. Knock-back points away from the
                // other top, with strength equal to THRUST_MAGNITUDE, plus the quality difference
                // times QUALITY_RATIO, minus own Refinement times REFINEMENT_RATIO.
                GyroController other = hits[j].transform.GetComponent<GyroController>();
                /*- 计算碰撞法向量*/
                other_velocity += ((gyros[i].transform.position - hits[j].transform.position).normalized *
                                   (Utility.GyroUtility.THRUST_MAGNITUDE 
                                   + (other.Quality - controller.Quality) * Utility.GyroUtility.QUALITY_RATIO
                                   - controller.Refinement * Utility.GyroUtility.REFINEMENT_RATIO));
                /*- 扣除自转速度 和 倾斜度 得益于碰撞方的攻防能力差值，只扣除自转速度-*/
                controller.CurRotateSpeed -= controller.RotateSpeedForHit + (other.Attack - controller.Defence) * Utility.GyroUtility.ATTACK_DEFENCE_2_ROTATE_RATIO;
                // Slope loses a fixed amount plus the attack-minus-defence difference, in the same
                // shape as the spin loss.
                controller.Slope -= controller.SlopeForHit + (other.Attack - controller.Defence) * Utility.GyroUtility.ATTACK_DEFENCE_2_SLOPE_RATIO;
                // When own defence exceeds the attacker's attack, the negative difference raises
                // RotateAcceleration.
                if (other.Attack - controller.Defence < 0)
                {
                    controller.RotateAcceleration -= (other.Attack - controller.Defence) * Utility.GyroUtility.ATTACK_DEFENCE_2_ROTATE_ACCELERATION_RATIO;
                }

            }

            target_velocity += other_velocity;
            // The next position is the current position plus velocity times deltaTime. Only
            // CurPosirion receives it; the transform is not moved here.
            Vector3 cp = gyros[i].transform.position + target_velocity * Time.deltaTime;
            // A ray from y=100 down 101 units finds the ground height under the new point, or 0 if
            // there is none.
            RaycastHit[] place_hits = Physics.RaycastAll(new Vector3(cp.x, 100, cp.z), Vector3.down, 101);
            posY = 0;
            for (int j = 0; j < place_hits.Length; j++)
            {
                if (place_hits[j].transform.tag == Utility.GyroUtility.PLACE_TAG)
                {
                    posY = place_hits[j].point.y;
                    break;
                }
            }
            controller.CurPosirion = new Vector3(cp.x, posY, cp.z);

            if (controller.Slope <= Utility.GyroUtility.SLOPE_THRESHOLD || controller.CurRotateSpeed <= Utility.GyroUtility.ROTATE_THRESHOLD)
            {
                // The check keeps IsForceSlope and the list entry from being set twice.
                if (!pre_die_gyros.Contains(gyros[i]))
                {
                    controller.IsForceSlope = true;
                    pre_die_gyros.Add(gyros[i]);
                }
            }
        }
    }

    // 撞击球投射函数
    private RaycastHit[] _CallGyroCollision(Transform gyro, Vector3 ori = default)
    {
        // Sweeps a sphere 1.1 times the top's radius down from TrulyHeight+100 above the base
        // point to that point's own height. For example, with a height of 2 at y 0, the sweep runs
        // from 102 down to 0.
        GyroController controller = gyro.GetComponent<GyroController>();
        float r = controller.TrulyRadius * 1.1f;
        int offset = 100;
        float height = controller.TrulyHeight + offset;

        // The default argument is the zero vector, so passing the origin explicitly also falls
        // back to the transform position.
        if (ori == default)
        {
            ori = new Vector3(gyro.transform.position.x, height + gyro.transform.position.y, gyro.transform.position.z);
        }
        else
        {
            ori = new Vector3(ori.x, height + ori.y, ori.z);
        }

        return Physics.SphereCastAll(ori, r, Vector3.down, height);
    }

    // 陀螺被撞碰击播放音效
    private void PlayDamagedSfx(Transform gyro)
    {
        gyro.GetComponent<GyroEffect>().PlayCollisionAudio();

        gyro.GetComponent<GyroEffect>().PlayCollisionEffect(gyro);

    }

    // 死亡表现
    private void PlayDieAction(GameObject gyro)
    {
        GameRoot.Instance.GameState = AllEnum.GameStates.Normal;
        // Stores the loser's name and the elapsed time in the shared BATTLE_INFO entry for the
        // accounting view.
        battleInfo["loser"] = gyro.name;
        battleInfo["gameTime"] = totalTime;
        TempMessage.Set("BATTLE_INFO", battleInfo);

        Debug.Log(gyro.name + "最后死亡表现");

        string tipText = "";
        // 这个时候自己本身把判定都放到碰撞模块里了，不用在修改死亡状态表现了
        switch (gyro.name)
        {
            case "PlayerGyro":
                // 特效，音效
                tipText = "玩家输了!";
                break;
            case "EnemyGyro":
                // 特效，音效
                tipText = "玩家胜利!";
                break;
            default:
                break;
        }

        UIManager.Instance.ShowView(UIManager.Instance.GetView("Prefabs/UI/BattleScene", "VFTipView"));

        UIManager.Instance.CloseView(UIManager.Instance.GetView("Prefabs/UI/BattleScene", "BattleView"));

        EventCenter.Broadcast(EventCode.GAME_OVER_EVENT, tipText);

        PlayDeathEffect(gyro);

        // GameOver runs by name after the death effect has had 3.5 seconds.
        Invoke("GameOver", 3.5f);
    }

    // 把死亡的陀螺放入pre_die容器，进行死亡表现，看什么情况死亡什么情况不死亡
    private void PlayPreDieAction()
    {
        // Drains the listed tops faster once they are low. Slope falls by 120 per second above 20
        // and 300 per second at or below 20. Spin falls by 700 per second above 200 and 1200 per
        // second at or below 200. At 60 fps, a slope of 30 drops by 2 per frame.
        die_gyros.Clear();

        foreach (GameObject item in pre_die_gyros)
        {
            if (item == null)
            {
                continue;
            }
            GyroController gc = item.GetComponent<GyroController>();

            // 因为降低到一定的数值后就可以使角度修改的速率加大 更直观的查看
            if (gc.Slope <= 20)
            {
                gc.Slope -= 300 * Time.deltaTime;
            }
            else
            {
                gc.Slope -= 120 * Time.deltaTime;
            }
            if (gc.Slope <= 0)
            {
                die_gyros.Add(item);
            }

            if (gc.CurRotateSpeed <= 200)
            {
                gc.CurRotateSpeed -= 1200 * Time.deltaTime;
            }
            else
            {
                gc.CurRotateSpeed -= 700 * Time.deltaTime;
            }
            if (gc.CurRotateSpeed <= 0)
            {
                die_gyros.Add(item);
            }
        }
    }
}
