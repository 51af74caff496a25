/*
 * Runs a one-versus-one gyro battle. The constructor reads the shared BATTLE_INFO dictionary and
 * the arena centre. StateStart moves the camera and then launches the player's gyro and a random
 * enemy, and each joins `gyros` only when its 0.5 s fly-in tween lands. While GameRoot's state is
 * Battle, each Update integrates every gyro's velocity into GyroController.CurPosirion and queues
 * weakened gyros in pre_die_gyros. It also decays their slope and spin into die_gyros. LateUpdate
 * eases transforms toward CurPosirion and hands dead gyros to PlayDieAction, which ends the battle
 * and broadcasts the result. StateEnd tears everything down.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Utility;

public class SingleBattleState : IBattleState
{
    /// <summary>
    /// 逻辑辅助类
    /// </summary>
    private GameObject EnemyGo;
    private GameObject PlayerGo;

    /// <summary>
    /// A fixed speed, in units per second once scaled by deltaTime, that pulls every gyro toward
    /// centerPos.
    /// </summary>
    private float centripetal_force_magnitude = 3.9f;//向心力大小
    private float totalTime = 0;
    /// <summary>
    /// 游戏时间
    /// </summary>
    private float gameTime = 0;
    /// <summary>
    /// 发出一次投注结果的时间间隔
    /// </summary>
    private float gameTimer = 1;
    /// <summary>
    /// 玩家系统数据
    /// </summary>
    private UserInfo mUserInfo;

    /// <summary>
    /// 战斗信息
    /// </summary>
    private Dictionary<string, object> battleInfo;

    /// <summary>
    /// 战斗力大小
    /// </summary>
    private float magnitude;

    /// <summary>
    /// gyro游戏物体列表
    /// </summary>
    private List<GameObject> gyros = new List<GameObject>();

    /// <summary>
    /// 命中死亡圈的子弹
    /// </summary>
    private List<GameObject> pre_die_gyros = new List<GameObject>();

    /// <summary>
    /// Filled by PlayPreDieAction during Update and consumed and cleared in StateLateUpdate of the
    /// same frame.
    /// </summary>
    private List<GameObject> die_gyros = new List<GameObject>();

    private string win_name = "";

    private int max_unit_count = 3;

    private Vector3 burnPosition = Vector3.zero;

    /// <summary>
    /// World position of the arena's "Center" child. It is the pull target for every gyro and the
    /// middle of the enemy spawn area.
    /// </summary>
    private Vector3 centerPos = Vector3.zero;

    public SingleBattleState() : base(BattleModelType.SingleBattle)
    {
        mUserInfo = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo();
        totalTime = 0;
        gameTime = 0;
        gameTimer = 1;
        // BATTLE_INFO comes through TempMessage. The keys point_position, magnitude and direction
        // are read here and in the spawn code, and PlayDieAction writes loser and gameTime back
        // into this same dictionary.
        battleInfo = (Dictionary<string, object>)TempMessage.Get("BATTLE_INFO", null);
        if (battleInfo != null)
        {
            burnPosition = (Vector3)battleInfo["point_position"];
            magnitude = (float)battleInfo["magnitude"];
        }

        Transform t = MMOSingleton<BattleControl>.Instance.mPlace.transform.Find("Center");
        centerPos = t.position;

        
    }


    public override void StateStart()
    {
        Debug.Log("Enter SingleBattleState");

         
        // Gyros are spawned only once the camera move (argument 1f) reports completion, and
        // BattleView is shown after they are launched.
        MMOSingleton<BattleControl>.Instance.MoveCameraToBattle(1f, () =>
        {
            StartGame();

            

            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "BattleView"));
        });



    }

    public override void StateFixedUpdate()
    {
    }

    public override void StateUpdate()
    {
        // All simulation is gated on the Battle state, so once PlayDieAction switches to Normal,
        // movement, collisions and decay stop.
        if (GameRoot.Instance.GameState == AllEnum.GameStates.Battle)
        {
            // Movement and collisions run before the pre-death decay, so a gyro pushed past a
            // threshold this frame starts decaying in the same frame.
            CallGyroCollision();
            PlayPreDieAction();
            gameTime += Time.deltaTime;
            // totalTime only grows in whole gameTimer steps and gameTime keeps the remainder. For
            // example, frames of 0.4 s give gameTime 0.4, 0.8, then 1.2, which becomes totalTime 1
            // with 0.2 left.
            if (gameTime >= gameTimer)
            {
                totalTime += gameTimer;
                gameTime -= gameTimer;
            }
        }
    }

    /// <summary>
    /// 跟随刷新位置
    /// </summary>
    public override void StateLateUpdate()
    {
        if (GameRoot.Instance.GameState == AllEnum.GameStates.Battle)
        {
            foreach (GameObject gyro in gyros)
            {
                if (gyro != null)
                {
                    GyroController gyroController = gyro.GetComponent<GyroController>();
                    // The simulated CurPosirion leads and the transform eases toward it. At 60 fps
                    // the factor is 24/60 = 0.4 of the gap per frame; below 24 fps it exceeds 1,
                    // and Lerp clamps it, so the transform snaps.
                    gyro.transform.position = Vector3.Lerp(gyro.transform.position, gyroController.CurPosirion, Time.deltaTime * 24f);
                }
            }

            if (die_gyros.Count == 0)
            {
                return;
            }

            for (int i = 0; i < die_gyros.Count; i++)
            {
                if (die_gyros[0] == null)
                {
                    continue;
                }

                if (die_gyros.Count == 0)
                {
                    win_name = die_gyros[0].name;
                    
                }
                PlayDieAction(die_gyros[0]);
            }

            // The list is emptied here and PlayPreDieAction also clears it at the start of each
            // Update, so nothing carries over between frames.
            die_gyros.Clear();
        }
    }

    public override void StateEnd()
    {
        // Teardown runs before the camera returns: the state goes to Normal, both gyros are
        // destroyed and the lists are emptied.
        ExitBattle();

        MMOSingleton<BattleControl>.Instance.MoveCameraToOrgin(0, () =>
        {


            // Default gyro selection waits 0.15 s after the camera has returned.
            WaitTimeManager.WaitTime(0.15f, () => {
                MMOSingleton<GyroStandManager>.Instance.SelectDefaultGyro();
            });
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "ReadyPlayView"));



        });
    }

    public void StartGame()
    {
        Debug.Log("1vs1 开始");

        PlayerGo = CreateUserGyro(mUserInfo.LastSelectGyro_1);//玩家启用
        // The int overload of Random.Range excludes its maximum, so the enemy ID is 1 to 45.
        EnemyGo = CreateEnemyGyro(UnityEngine.Random.Range(1, 46));
        // Both gyros are detached from any parent so their positions are plain world coordinates
        // for the simulation.
        EnemyGo.transform.parent = null;
        PlayerGo.transform.parent = null;

        // Camera following starts 0.52 s later, just after both 0.5 s launch tweens have finished.
        WaitTimeManager.WaitTime(0.52f, () =>
        {
            MMOSingleton<BattleControl>.Instance.StartFollowTarget(PlayerGo, EnemyGo);
        });

    }


    public void GameOver()
    {
        Debug.Log("游戏结束");
        GameRoot.Instance.GameState = AllEnum.GameStates.Normal;
    }

    public void ExitBattle()
    {
        GameRoot.Instance.GameState = AllEnum.GameStates.Normal;
        Debug.Log("游戏结束");
        GameObject.Destroy(EnemyGo);
        GameObject.Destroy(PlayerGo);
        gyros.Clear();
        pre_die_gyros.Clear();
        die_gyros.Clear();
        MMOSingleton<UIManager>.Instance.CloseView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "BattleView"));
    }

    /// <summary>
    /// 生成玩家自己的陀螺
    /// </summary>
    /// <param name="gyroId"></param>
    /// <returns></returns>
    private GameObject CreateUserGyro(int gyroId)
    {
        GameObject gyro = MMOSingleton<GenerateManager>.Instance.GetUserGyroByID(gyroId);
        gyro.GetComponent<GyroController>().enabled = true;
        // Only x and z of the stored point are used; the height comes from the ground found by
        // GetBornPosition.
        Vector3 pos = (Vector3)battleInfo["point_position"];

        Vector3 bornPos = GetBornPosition(gyro.transform, new Vector3(pos.x, 0, pos.z));
        PlayerLancher(gyro, bornPos);
        // The simulated position starts at the landing spot, but the tween moves the transform
        // until the gyro lands and joins `gyros`.
        gyro.GetComponent<GyroController>().BornPosirion = bornPos;
        gyro.GetComponent<GyroController>().CurPosirion = bornPos;
        gyro.GetComponent<AudioSource>().Play();
        // The "Player_" and "Enemy_" prefixes are what PlayDieAction splits on '_' to decide who
        // lost.
        gyro.name = "Player_" + gyroId;
        return gyro;
    }

    /// <summary>
    /// 开局玩家弹出生成
    /// </summary>
    /// <param name="gyro"></param>
    private void PlayerLancher(GameObject gyro, Vector3 targetPoint)
    {
        Vector3 directionVec = (Vector3)battleInfo["direction"];
        Vector3 oriPos = new Vector3(-10, 10, 45);
        // The player launches from the near side at z 45. After a rightward swipe it starts at x
        // -10, otherwise at x 10, so it starts on the opposite x side from the enemy.
        if (directionVec.x > 0.1f)
        {
            oriPos = new Vector3(-10, 10, 45);
        }
        else
        {
            oriPos = new Vector3(10, 10, 45);
        }

        gyro.transform.position = oriPos;

        // The gyro enters `gyros` only on landing, so simulation and collision ignore it
        // mid-flight. Its "tuowei" child is switched on at the same moment.
        gyro.transform.DOMove(targetPoint, 0.5f).OnComplete(() =>
        {
            gyros.Add(gyro);
            gyro.transform.Find("tuowei").gameObject.SetActive(true);
        });

    }

    /// <summary>
    /// 生成敌人
    /// </summary>
    /// <param name="gyroId"></param>
    /// <returns></returns>
    private GameObject CreateEnemyGyro(int gyroId)
    {
        GameObject gyro = MMOSingleton<GenerateManager>.Instance.GetEnemyByID(gyroId);
        gyro.GetComponent<GyroController>().enabled = true;
        
        // The enemy lands within ±5 of the centre on x and z. For example, a centre at (0, 0, 50)
        // gives x in [-5, 5] and z in [45, 55].
        float xRandomRange = 5;
        float zRandomRange = 5;
        float xStartValue = centerPos.x - xRandomRange;
        float xEndValue = centerPos.x + xRandomRange;
        float zStartValue = centerPos.z - zRandomRange;
        float zEndValue = centerPos.z + zRandomRange;

        float xValue = UnityEngine.Random.Range(xStartValue, xEndValue);
        float zValue = UnityEngine.Random.Range(zStartValue, zEndValue);

        Vector3 bornPos = GetBornPosition(gyro.transform, new Vector3(xValue, 0, zValue));
        EnemyLancher(gyro, bornPos);
        gyro.GetComponent<GyroController>().BornPosirion = bornPos;
        gyro.GetComponent<GyroController>().CurPosirion = bornPos;
        gyro.GetComponent<AudioSource>().Play();
        gyro.name = "Enemy_" + gyroId;
        return gyro;
    }

    /// <summary>
    /// 开局敌人弹出生成
    /// </summary>
    /// <param name="gyro"></param>
    private void EnemyLancher(GameObject gyro, Vector3 targetPoint)
    {
        Vector3 directionVec = (Vector3)battleInfo["direction"];
        Vector3 oriPos = new Vector3(-10, 10, 55);
        // The enemy launches from the far side at z 55, mirrored on x: x 10 after a rightward
        // swipe, otherwise x -10.
        if (directionVec.x > 0.1f)
        {
            oriPos = new Vector3(10, 10, 55);
        }
        else
        {
            oriPos = new Vector3(-10, 10, 55);
        }

        gyro.transform.position = oriPos;

        gyro.transform.DOMove(targetPoint, 0.5f).OnComplete(() =>
        {
            gyros.Add(gyro);
            gyro.transform.Find("tuowei").gameObject.SetActive(true);
        });

    }

    /// <summary>
    /// 获取战斗时散开的位置
    /// </summary>
    /// <param name="gyro"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    private Vector3 GetBornPosition(Transform gyro, Vector3 position)
    {
        // Casts a sphere down onto the candidate spot. The last Place hit supplies the ground
        // height and normal, and any other collider that isn't this gyro marks the spot as taken.
        RaycastHit[] hits = _CallGyroCollision(gyro, position);

        bool hitOther = false;
        float placeHeight = 0;
        Vector3 tempPlaceNormal = Vector3.zero;
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform.tag == GyroUtility.PLACE_TAG)
            {
                placeHeight = hit.point.y;
                tempPlaceNormal = hit.normal;
            }
            else
            {
                if (hit.transform != gyro.transform)
                {
                    hitOther = true;
                    break;
                }
            }
        }

        if (hitOther)
        {
            // A blocked spot is retried 2 units further along +x, recursively, until a cast hits
            // nothing but ground and the gyro itself; for example, x = 1, then 3, then 5.
            return GetBornPosition(gyro, new Vector3(position.x + 2, placeHeight, position.z));
        }
        else
        {
            float angle = Vector3.Angle(Vector3.up, tempPlaceNormal);//计算陀螺面朝向战场地面的角度大小

            return new Vector3(position.x, placeHeight, position.z);
        }


    }

    /// <summary>
    /// 得到所有碰撞体
    /// </summary>
    /// <returns></returns>
    private RaycastHit[] _CallGyroCollision(Transform gyro, Vector3 ori = default(Vector3))
    {
        GyroController controller = gyro.GetComponent<GyroController>();
        // The sphere is 10% wider than the gyro. The cast starts TrulyHeight + 100 above the point
        // and travels that same distance, so it sweeps down to the point's own y. For example,
        // with a height of 2 it goes from 102 down to 0.
        float radius = controller.TrulyRadius * 1.1f;
        int offset = 100;
        float height = controller.TrulyHeight + offset;

        // An origin of exactly Vector3.zero counts as omitted, so a requested spot at the world
        // origin falls back to the transform's own position.
        if (ori == default(Vector3))
        {
            ori = new Vector3(gyro.transform.position.x, height + gyro.transform.position.y, gyro.transform.position.z);
        }
        else
        {
            ori = new Vector3(ori.x, height + ori.y, ori.z);
        }

        return Physics.SphereCastAll(ori, radius, Vector3.down, height);
    }

    /// <summary>
    /// 得到陀螺向心力的速度
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    private Vector3 GetCentripetalVelocity(Transform t)//根据陀螺目前位置获取它的向心力方向*向心力大小
    {
        Vector3 v = centerPos - t.position;
        // The pull is flattened to the ground plane. A gyro exactly at the centre gets a zero
        // vector, because normalizing zero yields zero.
        v.y = 0;
        return v.normalized * centripetal_force_magnitude;
    }

    /// <summary>
    /// 得到陀螺速度
    /// </summary>
    /// <param name="gyro"></param>
    /// <returns></returns>
    private Vector3 CallGyroVelocity(Transform gyro)
    {
        Vector3 centripetalVelocity = GetCentripetalVelocity(gyro.transform);// 获取陀螺的向心力方向

        GyroController controller = gyro.GetComponent<GyroController>();

        // 我们要想让陀螺一直在战场里转圈，就需要给它一个与“战场中心->陀螺位置“相垂直的速度
        // 我们要获取一个与其垂直的向量，可以通过其与一指定的非平行向量做叉积得到，这里我们指定为y轴方向
        // 最后给该向量乘上陀螺的速度大小，就得到了让陀螺绕圈的速度
        Vector3 verticalVelocity = Vector3.Cross(centripetalVelocity.normalized, Vector3.up).normalized * controller.Velocity;

        // 将两种速度叠加作为整体速度
        return centripetalVelocity + verticalVelocity;
    }

    /// <summary>
    /// 陀螺碰撞速度处理
    /// </summary>
    private void CallGyroCollision()
    {
        // For each gyro in the list, this builds its orbit velocity and adds a push away from
        // every touching gyro. It applies spin and tilt damage, moves CurPosirion onto the ground,
        // and queues the gyro for death when a threshold is crossed.
        float height = 0;
        for (int i = 0; i < gyros.Count; i++)
        {
            if (gyros[i] == null)
            {
                continue;
            }

            Vector3 v = CallGyroVelocity(gyros[i].transform);//当前速度够关联效果


            Transform gyroTransform = gyros[i].transform;

            // The cast uses the transform position, which trails the simulated CurPosirion because
            // of the easing in LateUpdate.
            RaycastHit[] hits = _CallGyroCollision(gyroTransform);

            Vector3 collisionThrust = Vector3.zero;

            GyroController controller = gyros[i].GetComponent<GyroController>();
            GyroUnit gyroUnit = gyros[i].transform.Find("Gyro").GetComponent<GyroUnit>();

            for (int j = 0; j < hits.Length; j++)
            {
                if (hits[j].transform.tag == "Wall") continue;
                if (hits[j].transform.tag == GyroUtility.PLACE_TAG) continue;
                // Only colliders tagged "GameController" count as gyros; walls, ground and
                // everything else are skipped.
                if (hits[j].transform.tag != "GameController") continue;

                if (hits[j].transform != gyros[i].transform)
                {
                    // A gyro that is already dying and touches another one dies at once. The
                    // return also skips every remaining gyro for this frame.
                    if (pre_die_gyros.Contains(gyros[i])) // 直接死亡
                    {
                        Debug.Log("CallGyroCollision直接判断死亡");
                        PlayDieAction(gyros[i]);
                        return;
                    }

                    PlayDamagedSfx(gyros[i].transform);

                    GyroController otherController = hits[j].transform.GetComponent<GyroController>();

                    //作用于对方的加速力
                    collisionThrust += (gyros[i].transform.position - hits[j].transform.position).normalized * (GyroUtility.THRUST_MAGNITUDE + (otherController.Quality - controller.Quality) * GyroUtility.QUALITY_RATIO - controller.Refinement * GyroUtility.REFINEMENT_RATIO);

                    // Every contact frame removes a fixed per-hit loss plus the
                    // attack-minus-defence gap, scaled by its ratio, from both spin and slope.
                    controller.CurRotateSpeed -= controller.RotateSpeedForHit + (otherController.Attack - controller.Defence) * GyroUtility.ATTACK_DEFENCE_2_ROTATE_RATIO;
                    controller.Slope -= controller.SlopeForHit + (otherController.Attack - controller.Defence) * GyroUtility.ATTACK_DEFENCE_2_SLOPE_RATIO;
                    // When defence beats attack, the gap is negative and subtracting it raises
                    // RotateAcceleration. For example, attack 5 against defence 8 adds 3 × the
                    // ratio.
                    if (otherController.Attack - controller.Defence < 0)//当攻击力减防御力为负数时
                    {
                        controller.RotateAcceleration -= (otherController.Attack - controller.Defence) * GyroUtility.ATTACK_DEFENCE_2_ROTATE_ACCELERATION_RATIO;
                    }
                }
            }

            v += collisionThrust;//碰撞期间速度

            // Position is integrated with the frame time; for example, a velocity of (0, 0, -5)
            // over 0.02 s moves 0.1 along -z.
            Vector3 pos = controller.CurPosirion + v * Time.deltaTime;
            // A ray from y 100 down 101 units looks for the arena floor; if no Place collider is
            // hit, the height stays 0.
            RaycastHit[] heightTest = Physics.RaycastAll(new Vector3(pos.x, 100, pos.z), Vector3.down, 101);

            height = 0;

            foreach (RaycastHit h in heightTest)
            {
                if (h.transform.tag == GyroUtility.PLACE_TAG)//碰撞射线检测到竞技场场景
                {
                    height = h.point.y;
                    break;
                }
            }

            controller.CurPosirion = new Vector3(pos.x, height, pos.z);


            // Crossing either threshold queues the gyro only once and sets IsForceSlope, and from
            // then on PlayPreDieAction runs it down.
            if (controller.Slope <= GyroUtility.SLOPE_THRESHOLD || controller.CurRotateSpeed <= GyroUtility.ROTATE_THRESHOLD)
            {
                if (!pre_die_gyros.Contains(gyros[i]))
                {
                    controller.IsForceSlope = true;
                    pre_die_gyros.Add(gyros[i]);
                }
            }
        }
    }


    /// <summary>
    /// 播放被攻击的音效和震动屏幕 
    /// </summary>
    /// <param name="gyro"></param>
    private void PlayDamagedSfx(Transform gyro)
    {
        gyro.GetComponent<GyroEffect>().PlayCollisionAudio();
        gyro.GetComponent<GyroEffect>().PlayCollisionEffect(gyro.transform);
        // Audio, effect and a 0.5 camera shake repeat on each contact frame, not once per hit.
        MMOSingleton<BattleControl>.Instance.ShakeCamera(0.5f);
    }

    /// <summary>
    /// 死亡效果
    /// </summary>
    /// <param name="target"></param>
    private void PlayDeathEffect(GameObject target)
    {
        target.transform.GetComponent<GyroEffect>().PlayDeathEffect();//播放死亡效果
        // Destruction is delayed 3 s so the death effect can play.
        GameObject.Destroy(target, 3.0f);
    }

    /// <summary>
    /// 死亡动画
    /// </summary>
    /// <param name="gyro"></param>
    private void PlayDieAction(GameObject gyro)
    {
        // The first call sets the state to Normal, so only the first death in a battle is handled;
        // any later call returns here.
        if (GameRoot.Instance.GameState == AllEnum.GameStates.Normal)
        {
            return;
        }

        GameRoot.Instance.GameState = AllEnum.GameStates.Normal;

        // The name's prefix becomes the loser tag. For example, "Enemy_17" gives "Enemy".
        string gyroTag = gyro.name.Split('_')[0];

        battleInfo["loser"] = gyroTag;
        battleInfo["gameTime"] = totalTime;

        TempMessage.Set("BATTLE_INFO", battleInfo);

        Debug.Log(gyro.name + "最后死亡表现");
        bool isWin = false;

        // The player wins only when the dead gyro is the enemy; any other prefix leaves isWin
        // false.
        switch (gyroTag)
        {
            case "Player":
                isWin = false;
                break;
            case "Enemy":
                isWin = true;
                break;
        }

        MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "VFTipView"));
        MMOSingleton<UIManager>.Instance.CloseView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "BattleView"));

        EventCenter.Broadcast(EventCode.GAME_OVER_EVENT, isWin);
        gyro.GetComponent<GyroController>().enabled = false;//玩家组件失活
        PlayDeathEffect(gyro);//播放死亡效果
        PlayerGo.GetComponent<AudioSource>().Stop();
        EnemyGo.GetComponent<AudioSource>().Stop();
        MMOSingleton<BattleControl>.Instance.StopFollowTarget();
        // Both gyros' audio is stopped, and the close-up always frames the player's gyro, whoever
        // lost.
        MMOSingleton<BattleControl>.Instance.PlayCloseUpView(PlayerGo);

        // After 3.5 s GameOver sets the state to Normal again; the battle has already left Battle
        // by then.
        WaitTimeManager.WaitTime(3.5f, () =>
        {
            GameOver();
            Debug.LogFormat("等待5秒后回调");
        });

    }

    /// <summary>
    /// 死亡前更新
    /// </summary>
    private void PlayPreDieAction()
    {
        // die_gyros is rebuilt from scratch each frame from the queued dying gyros.
        die_gyros.Clear();
        foreach (GameObject gyro in pre_die_gyros)
        {
            if (gyro == null)
            {
                continue;
            }

            GyroController controller = gyro.GetComponent<GyroController>();

            //二段方法跳动
            if (controller.Slope <= 20f)
            {
                controller.Slope -= 300 * Time.deltaTime;
            }
            else
            {
                controller.Slope -= 120 * Time.deltaTime;
            }

            if (controller.Slope <= 0)
            {
                die_gyros.Add(gyro);
            }

            //二段方法转速
            if (controller.CurRotateSpeed <= 200)
            {
                controller.CurRotateSpeed -= 1200 * Time.deltaTime;
            }
            else
            {
                controller.CurRotateSpeed -= 700 * Time.deltaTime;
            }

            if (controller.CurRotateSpeed <= 0)
            {
                // A gyro that meets both the slope and the spin condition is added twice in one
                // frame; the guard in PlayDieAction makes the second call do nothing.
                die_gyros.Add(gyro);
            }
        }
    }

    /// <summary>
    /// 调试用
    /// </summary>
    public override void OnGUI()
    {
        // Debug overlay: one 30-pixel row per live gyro showing spin, speed and slope, then rows
        // for fps from the last frame time and for win_name.
        if (GameRoot.Instance.GameState == AllEnum.GameStates.Battle)
        {
            int i = 0;
            int height = 30;

            foreach (GameObject gyro in gyros)
            {
                if (gyro == null)
                {
                    continue;
                }

                GyroController controller = gyro.GetComponent<GyroController>();

                GUI.TextField(new Rect(10, 10 + i * height, 350, height), string.Format("rotate={0}  speed={1}  slope={2}", controller.CurRotateSpeed.ToString("f3"), controller.Velocity.ToString("f3"), controller.Slope.ToString("f3")));
                i++;
            }
            GUI.TextField(new Rect(10, 10 + i * height, 350, height), string.Format("fps={0}", 1 / Time.deltaTime));
            GUI.TextField(new Rect(10, 10 + ((i + 1) * height), 350, height), string.Format("winer={0}", win_name));
        }

    }

    /// <summary>
    /// 生成陀螺
    /// </summary>
    private IEnumerator CreateGyroToPlay()
    {
        // Coroutine that builds max_unit_count gyros, one per yield. Each is built from the
        // persisted path formatted with index 0 and scattered within ±2.5 of the world origin, not
        // of centerPos.
        for (int i = 0; i < (max_unit_count); i++)
        {
            /**
             * 参考 GyroController
             */

            GameObject gyro = GyroUtility.BulidGyro(string.Format(AssetsPath.PersPath.GYRO_INFO_PERSISTENT_DIR + "/gyro{0}", 0));
            gyro.name = string.Format("GyroController{0}", 0);

            // The gyro is listed before it is placed, and GetBornPosition skips the gyro's own
            // collider, so it doesn't block its own spot.
            gyros.Add(gyro);


            float xStartValue = 0 - 2.5f;
            float xEndValue = 0 + 2.5f;
            float zStartValue = 0 - 2.5f;
            float zEndValue = 0 + 2.5f;

            float xValue = UnityEngine.Random.Range(xStartValue, xEndValue);
            float zValue = UnityEngine.Random.Range(zStartValue, zEndValue);


            Vector3 bornPos = GetBornPosition(gyro.transform, new Vector3(xValue, 0, zValue));
            gyro.transform.position = bornPos;


            gyro.GetComponent<GyroController>().BornPosirion = bornPos;
            gyro.GetComponent<GyroController>().CurPosirion = bornPos;


            yield return new WaitForSeconds(Time.deltaTime);
        }
    }


    /// <summary>
    /// 生成试用陀螺
    /// </summary>
    private GameObject CreateGyro(GameObject gyro)
    {
        // Unlike the launched gyros, this one joins the simulation at once without a tween. It is
        // placed within ±2.5 of centerPos on a spot GetBornPosition finds clear.
        gyro.GetComponent<GyroController>().enabled = true;


        gyros.Add(gyro);


        float xRandomRange = 2.5f;
        float zRandomRange = 2.5f;
        float xStartValue = centerPos.x - xRandomRange;
        float xEndValue = centerPos.x + xRandomRange;
        float zStartValue = centerPos.z - zRandomRange;
        float zEndValue = centerPos.z + zRandomRange;

        float xValue = UnityEngine.Random.Range(xStartValue, xEndValue);
        float zValue = UnityEngine.Random.Range(zStartValue, zEndValue);

        Vector3 bornPos = GetBornPosition(gyro.transform, new Vector3(xValue, 0, zValue));
        gyro.transform.position = bornPos;


        gyro.GetComponent<GyroController>().BornPosirion = bornPos;
        gyro.GetComponent<GyroController>().CurPosirion = bornPos;
        return gyro;
    }
}
