/*
 * Runs a three-versus-three spinning-top battle. The constructor reads the shared "BATTLE_INFO"
 * dictionary. StateStart moves the camera, then launches three player tops and three random enemy
 * tops on staggered timers; each top is tweened in and joins the simulated list only when its
 * tween completes. While the game state is Battle, StateUpdate writes movement, collisions, spin
 * and slope into each GyroController, and StateLateUpdate eases transforms toward those positions
 * and handles tops marked dead. Tops pass from gyros to pre_die_gyros (decaying) to die_gyros
 * (dying this frame). When either side's list empties, the result is written back to BATTLE_INFO
 * and a GAME_OVER event is broadcast.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AllEnum;
using Utility;

// 多人对战状态
public class MultiplayerBattleState : IBattleState
{
    private GameObject EnemyGo1;
    private GameObject EnemyGo2;
    private GameObject EnemyGo3;

    private GameObject PlayerGo1;
    private GameObject PlayerGo2;
    private GameObject PlayerGo3;

    /// <summary>
    /// gameTime collects frame time and totalTime only grows in whole gameTimer steps, so the
    /// reported battle length is in whole seconds.
    /// </summary>
    private float totalTime = 0, gameTime = 0;
    
    private UserInfo mUserInfo;
    private Dictionary<string, object> battleInfo;
    private float magnitude;
    /// <summary>
    /// Length of the horizontal pull toward centerPos added to every top's velocity each frame.
    /// </summary>
    private float centripetal_force_magnitude = 0.9f;
    /// <summary>
    /// Only tops whose launch tween has finished are here, so only they are simulated, eased in
    /// LateUpdate and listed in OnGUI.
    /// </summary>
    private List<GameObject> gyros = new List<GameObject>();                    // 战陀
    /// <summary>
    /// Tops whose slope or spin crossed a threshold; entries stay here after death and are only
    /// removed by ExitBattle.
    /// </summary>
    private List<GameObject> pre_die_gyros = new List<GameObject>();          // 濒死

    /// <summary>
    /// Rebuilt by PlayPreDieAction in Update and consumed and cleared in StateLateUpdate in the
    /// same frame.
    /// </summary>
    private List<GameObject> die_gyros = new List<GameObject>();

    private string win_name = "";
    /// <summary>
    /// Read only by CreateGyroToPlay.
    /// </summary>
    private int max_unit_count = 3;


    // 对方玩家的陀螺列表
    List<GameObject> EnemyList = new List<GameObject>();
    // 我方玩家的陀螺列表
    List<GameObject> PlayerList = new List<GameObject>();

    /// <summary>
    /// Length in seconds of one totalTime step.
    /// </summary>
    float gameTimer = 1;
    Vector3 burnPosition = Vector3.zero;

    private Vector3 centerPos = Vector3.zero;

    /// <summary>
    /// battleInfo may be null here, but CreateUserGyro, both launchers and PlayDieAction index it
    /// directly, so a battle needs BATTLE_INFO with "point_position" and "direction" set.
    /// </summary>
    public MultiplayerBattleState() : base(BattleModelType.MultiplayerBattle)
    {
        mUserInfo = UserDataRoot.Instance.GetUserData().GetInfo();
        totalTime = 0;
        gameTime = 0;
        gameTimer = 1;
        battleInfo = TempMessage.Get("BATTLE_INFO", null) as Dictionary<string, object>;
        if (battleInfo != null)
        {
            burnPosition = (Vector3)battleInfo["point_position"];
            magnitude = (float)battleInfo["magnitude"];
        }
        
        // The arena object must have a child named "Center"; its position anchors enemy spawns and
        // the centripetal pull.
        Transform center = BattleControl.Instance.mPlace.transform.Find("Center");
        centerPos = center.position;
    }

    public override void StateStart()
    {
        Debug.Log("Enter SingleBattleBattleState");
        // Tops are launched only after the 1 s camera move completes, then the battle view is
        // shown.
        BattleControl.Instance.MoveCameraToBattle(1f, () => {
            StartGame();
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "BattleView"));
        });
    }

    public override void StateFixedUpdate()
    {

    }

    public override void StateUpdate()
    {
        // Once the state leaves Battle, collision, decay and the timer all stop, which freezes the
        // tops in place.
        if (GameRoot.Instance.GameState == GameStates.Battle)
        {
            // Collision runs first so a top flagged this frame begins decaying in the same frame.
            CallGyroCollision();
            PlayPreDieAction();
            gameTime += Time.deltaTime;
            // At about 60 fps gameTime reaches 1.008 after 63 frames; totalTime becomes 1 and
            // gameTime keeps the 0.008 remainder.
            if (gameTime >= gameTimer)
            {
                totalTime += gameTimer;
                gameTime -= gameTimer;
            }
        }
    }

    public override void StateLateUpdate()
    {
        if (GameRoot.Instance.GameState == GameStates.Battle)
        {
            foreach (GameObject g in gyros)
            {
                if (g != null)
                {
                    var controller = g.GetComponent<GyroController>();
                    // The transform only follows CurPosirion, which CallGyroCollision computes.
                    // With a factor of deltaTime*24 it closes about 40% of the gap per frame at 60
                    // fps, and Lerp clamps the factor at 1 when frames are longer than 1/24 s.
                    g.transform.position = Vector3.Lerp(g.transform.position, controller.CurPosirion, Time.deltaTime * 24);
                }
            }

            // Deaths are applied after all positions are eased, and the list is cleared so each
            // entry from this frame's rebuild is processed once.
            if (die_gyros.Count == 0)
                return;
            for (int i = 0; i < die_gyros.Count; i++)
            {
                if (die_gyros[i] != null)
                {
                    if (die_gyros.Count == 0)
                    {
                        win_name = die_gyros[0].name;
                    }
                    PlayDieAction(die_gyros[i]);
                }
            }
            die_gyros.Clear();
        }
    }

    public override void StateEnd()
    {
        // Tops are destroyed and lists emptied before the camera returns to its origin.
        ExitBattle();
        BattleControl.Instance.MoveCameraToOrgin(0f, () => {

            WaitTimeManager.WaitTime(0.15f, () => {
                MMOSingleton<GyroStandManager>.Instance.SelectDefaultGyro();
            });
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "ReadyPlayView"));
        });
    }

    public void StartGame()
    {
        Debug.Log("1vs1 开始");
        // The player and enemy chains both start at 0.2 s, so the two sides launch in pairs at
        // roughly 0.2, 1.2 and 2.2 s.
        WaitTimeManager.WaitTime(0.2f, () => {
            // The top is in PlayerList as soon as it is created, before its tween ends, so the win
            // check already counts it while it flies in.
            PlayerList.Add(CreateUserGyro(mUserInfo.LastSelectGyro_1));
            WaitTimeManager.WaitTime(1, () => {
                PlayerList.Add(CreateUserGyro(mUserInfo.LastSelectGyro_2));
                WaitTimeManager.WaitTime(1, () => {
                    PlayerList.Add(CreateUserGyro(mUserInfo.LastSelectGyro_3));
                });
            });
        });
        
        WaitTimeManager.WaitTime(0.2f, () => {
            // The integer Random.Range excludes its upper bound, giving enemy ids 1 to 45; the
            // same id can be drawn more than once.
            EnemyList.Add(CreateEnemyGyro(UnityEngine.Random.Range(1, 46)));
            WaitTimeManager.WaitTime(1, () => {
                EnemyList.Add(CreateEnemyGyro(UnityEngine.Random.Range(1, 46)));
                WaitTimeManager.WaitTime(1, () => {
                    EnemyList.Add(CreateEnemyGyro(UnityEngine.Random.Range(1, 46)));
                });
            });
        });
    }

    public void GameOver()
    {
        GameRoot.Instance.GameState = GameStates.Normal;
    }

    public void ExitBattle()
    {
        GameRoot.Instance.GameState = GameStates.Normal;
        Debug.Log("游戏结束");

        // Destroy takes effect at the end of the frame; null entries left by earlier deaths are
        // skipped.
        for (int i = 0; i < EnemyList.Count; i++)
        {
            if (EnemyList[i] != null)
            {
                GameObject.Destroy(EnemyList[i]);
            }
        }
        for (int i = 0; i < PlayerList.Count; i++)
        {
            if (PlayerList[i] != null)
            {
                GameObject.Destroy(PlayerList[i]);
            }
        }

        gyros.Clear();
        pre_die_gyros.Clear();
        die_gyros.Clear();

        MMOSingleton<UIManager>.Instance.CloseView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "BattleView"));
    }

    private GameObject CreateUserGyro(int gyroId)
    {
        GameObject gyro = MMOSingleton<GenerateManager>.Instance.GetUserGyroByID(gyroId);
        gyro.GetComponent<GyroController>().enabled = true;
        var bornPosition = (Vector3)battleInfo["point_position"];
        // The spawn is the "point_position" x and z at height 0; GetBornPosition lifts it to the
        // arena surface and shifts it if another top is in the way.
        var pos = GetBornPosition(gyro.transform, new Vector3(bornPosition.x, 0, bornPosition.z));
        PlayerLancher(gyro, pos);
        // Both positions are set to the landing point so simulation starts there once the tween
        // adds the top to gyros.
        gyro.GetComponent<GyroController>().BornPosirion = pos;
        gyro.GetComponent<GyroController>().CurPosirion = pos;
        gyro.GetComponent<AudioSource>().Play();
        // The "Player" prefix before the underscore is what PlayDieAction uses to name the losing
        // side.
        gyro.name = "Player_" + gyroId;
        return gyro;
    }

    // 玩家弹射
    private void PlayerLancher(GameObject gyro, Vector3 targetPoint)
    {
        var direction = (Vector3)battleInfo["direction"];
        Vector3 oriPosition = new Vector3(-10, 10, 45);
        // When direction.x is above 0.1, player tops start at x = -10 and enemies at x = 10;
        // otherwise both are mirrored, so the two sides always enter from opposite flanks.
        if (direction.x > 0.1f)
        {
            oriPosition = new Vector3(-10, 10, 45);
        }
        else
        {
            oriPosition = new Vector3(10, 10, 45);
        }
        
        gyro.transform.position = oriPosition;
        // During the 0.5 s tween the top is not in gyros, so StateLateUpdate does not pull it
        // toward CurPosirion. On completion it joins gyros and its "tuowei" child, which must
        // exist, is shown.
        gyro.transform.DOMove(targetPoint, 0.5f).OnComplete(() =>
        {
            gyros.Add(gyro);
            gyro.transform.Find("tuowei").gameObject.SetActive(true);
        });
    }

    private GameObject CreateEnemyGyro(int gyroId)
    {

        GameObject gyro = MMOSingleton<GenerateManager>.Instance.GetEnemyByID(gyroId);
        gyro.GetComponent<GyroController>().enabled = true;
        float borderX = 5f;
        float borderZ = 5f;
        // Enemy landing points are random within ±5 units of centerPos on both x and z.
        var pos = GetBornPosition(gyro.transform, new Vector3(UnityEngine.Random.Range(centerPos.x - borderX, centerPos.x + borderX), 0, UnityEngine.Random.Range(centerPos.z - borderZ, borderZ + centerPos.z)));
        EnemyLancher(gyro, pos);
        gyro.GetComponent<GyroController>().BornPosirion = pos;
        gyro.GetComponent<GyroController>().CurPosirion = pos;
        gyro.GetComponent<AudioSource>().Play();
        gyro.name = "Enemy_" + gyroId;
        return gyro;
    }

    // 敌方弹射
    private void EnemyLancher(GameObject gyro, Vector3 targetPoint)
    {
        var direction = (Vector3)battleInfo["direction"];
        Vector3 oriPosition = new Vector3(-10, 10, 55);
        if (direction.x > 0.1f)
        {
            oriPosition = new Vector3(10, 10, 55);
        }
        else
        {
            // 另外一侧
            oriPosition = new Vector3(-10, 10, 55);
        }
        
        gyro.transform.position = oriPosition;
        gyro.transform.DOMove(targetPoint, 0.5f).OnComplete(() =>
        {
            gyros.Add(gyro);
            gyro.transform.Find("tuowei").gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// The top is sphere-cast straight down at the requested point; place hits give the surface
    /// height and normal. Any other collider that is not the top itself, walls included, counts as
    /// blocking and retries 2 units further along +x. For example, a blocked spawn at x = 1 tries x
    /// = 3, then x = 5, until a free spot is found.
    /// </summary>
    private Vector3 GetBornPosition(Transform gyro, Vector3 position)
    {
        var hitInfos = _CallGyroCollision(gyro, position);
        bool hitOther = false;  // 是否碰撞到其他陀螺
        float hitY = 0;
        Vector3 normal = Vector3.zero;
        foreach (RaycastHit hitInfo in hitInfos)
        {
            if (hitInfo.transform.tag == GyroUtility.PLACE_TAG)
            {
                hitY = hitInfo.point.y;
                normal = hitInfo.normal;
            }
            else if (hitInfo.transform != gyro.transform)
            {
                hitOther = true;
                break;
            }
        }
        if (hitOther)
        {
            return GetBornPosition(gyro, new Vector3(position.x + 2, hitY, position.z));
        }

        float angle = Vector3.Angle(Vector3.up, normal);
        return new Vector3(position.x, hitY, position.z);
    }

    /// <summary>
    /// The cast uses 1.1 times TrulyRadius and starts TrulyHeight + 100 above the origin,
    /// travelling that same distance down so it ends at the origin's height. An origin of exactly
    /// (0,0,0) equals default and falls back to the top's own transform.
    /// </summary>
    private RaycastHit[] _CallGyroCollision(Transform gyro, Vector3 ori = default)
    {
        GyroController controller = gyro.GetComponent<GyroController>();
        float radius = controller.TrulyRadius * 1.1f;
        int offset = 100;
        var distance = controller.TrulyHeight + offset;
        if (ori == default)
            ori = new Vector3(gyro.transform.position.x, distance + gyro.transform.position.y, gyro.transform.position.z);
        else
            ori = new Vector3(ori.x, distance + ori.y, ori.z);
        return Physics.SphereCastAll(ori, radius, Vector3.down, distance);
    }

    // 向心力
    private Vector3 GetCentripetalVelocity(Transform t)
    {
        // y is zeroed so the pull stays horizontal; a top exactly at the center gets a zero vector
        // from normalized.
        Vector3 force = centerPos - t.position;
        force.y = 0f;
        return force.normalized * centripetal_force_magnitude;
    }

    // 此陀螺的速度（来源positioncontroller切割）
    private Vector3 CallGyroVelocity(Transform gyro)
    {
        // The tangent is cross(toCenter, up), scaled by Velocity. With the center along +z it is
        // (-1,0,0), so a top with Velocity 2 moves (-2,0,0.9) per second: it circles and drifts
        // inward.
        Vector3 forceOfCentripetal = GetCentripetalVelocity(gyro.transform);

        GyroController controller = gyro.GetComponent<GyroController>();
        Vector3 up = Vector3.up;
        Vector3 forceOfSpeed = Vector3.Cross(forceOfCentripetal.normalized, up).normalized * controller.Velocity;
        
        return forceOfCentripetal+forceOfSpeed;
    }

    // 碰撞处理
    private void CallGyroCollision()
    {
        float y = 0;

        // 贴地
        for (int i = 0; i < gyros.Count; i++)
        {
            if (gyros[i] == null)
                continue;
            var velocity = CallGyroVelocity(gyros[i].transform);
            var hitInfos = _CallGyroCollision(gyros[i].transform);
            Vector3 collisionThrust = Vector3.zero;
            GyroController controller = gyros[i].GetComponent<GyroController>();
            GyroUnit gyroUnit = gyros[i].transform.Find("Gyro").GetComponent<GyroUnit>();
            for (int j = 0; j < hitInfos.Length; j++)
            {
                // Only colliders that share this top's tag count as a hit; walls, the arena,
                // colliders with other tags and the top itself are skipped.
                if (hitInfos[j].transform.tag == "Wall" || hitInfos[j].transform.tag == GyroUtility.PLACE_TAG || hitInfos[j].transform.tag != gyros[i].transform.tag || hitInfos[j].transform == gyros[i].transform)
                {
                    continue;
                }
                // Stop.
                if (pre_die_gyros.Contains(gyros[i]))
                {
                    if (gyros[i].GetComponent<GyroInfo>().isDeath)
                    {
                        break;
                    }
                    gyros[i].GetComponent<GyroInfo>().isDeath = true;
                    Debug.Log("CallGyroCollision直接判断死亡");
                    PlayDieAction(gyros[i]);
                    break;
                }

                // Gyro On Hit.
                PlayDamagedSfx(gyros[i].transform);
                GyroController otherController = hitInfos[j].transform.GetComponent<GyroController>();
                // The push points away from the other top. Its strength grows when the other top
                // has higher Quality and shrinks with this top's Refinement, and pushes from
                // several contacts add up.
                collisionThrust += (gyros[i].transform.position - hitInfos[j].transform.position).normalized * (GyroUtility.THRUST_MAGNITUDE + (otherController.Quality - controller.Quality) * GyroUtility.QUALITY_RATIO - controller.Refinement * GyroUtility.REFINEMENT_RATIO);
                // Each hit costs a fixed spin and slope amount plus the attacker's Attack minus
                // this top's Defence, scaled; when Defence is higher, the difference is negative
                // and reduces the loss.
                controller.CurRotateSpeed -= controller.RotateSpeedForHit + (otherController.Attack - controller.Defence) * GyroUtility.ATTACK_DEFENCE_2_ROTATE_RATIO;
                controller.Slope -= controller.SlopeForHit + (otherController.Attack - controller.Defence) * GyroUtility.ATTACK_DEFENCE_2_SLOPE_RATIO;
                // Only when Defence exceeds Attack: subtracting the negative difference raises
                // RotateAcceleration by (Defence - Attack) times the ratio.
                if (otherController.Attack - controller.Defence < 0)
                {
                    controller.RotateAcceleration -= (otherController.Attack - controller.Defence) * GyroUtility.ATTACK_DEFENCE_2_ROTATE_ACCELERATION_RATIO;
                }
            }

            velocity += collisionThrust;
            // The step starts from the simulated CurPosirion, not the eased transform, so easing
            // lag does not feed back into movement.
            Vector3 target = controller.CurPosirion + velocity * Time.deltaTime;

            // Projection
            RaycastHit[] hits = Physics.RaycastAll(new Vector3(target.x, 100, target.z), Vector3.down, 101);
            y = 0;
            foreach (var hit in hits)
            {
                if (hit.transform.tag == GyroUtility.PLACE_TAG)
                {
                    y = hit.point.y;
                    break;
                }
            }
            controller.CurPosirion = new Vector3(target.x, y, target.z);

            // Stop.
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

    // Play Damaged Sound Effect 撞击特效，音效
    private void PlayDamagedSfx(Transform gyro)
    {
        // Play Audio.
        gyro.GetComponent<GyroEffect>().PlayCollisionAudio();

        // Generate State Effect
        gyro.GetComponent<GyroEffect>().PlayCollisionEffect(gyro.transform);
        // The camera shakes for the struck top on each contact.
        BattleControl.Instance.ShakeCamera(0.5f);
    }

    private void PlayDeathEffect(GameObject target)
    {
        target.transform.GetComponent<GyroEffect>().PlayDeathEffect();
        // Disabling the collider takes the dying top out of later sphere casts before it is
        // destroyed 3 s later.
        target.transform.GetComponent<CapsuleCollider>().enabled = false;
        GameObject.Destroy(target, 3);
    }

    /// <summary>
    /// Marks the top dead, removes it from its side and plays its death effect; if that empties
    /// either side, the battle result is reported.
    /// </summary>
    private void PlayDieAction(GameObject gyro)
    {
        gyro.GetComponent<GyroInfo>().isDeath = true;
        if (EnemyList.Contains(gyro))
        {
            EnemyList.Remove(gyro);
        }
        if (PlayerList.Contains(gyro))
        {
            PlayerList.Remove(gyro);
        }
        PlayDeathEffect(gyro);
        // 战斗胜利条件
        if (PlayerList.Count == 0 || EnemyList.Count == 0)
        {
            // PlayDieAction can run for several tops, but the state is set to Normal below, so
            // only the first death that empties a side reports the result.
            if (GameRoot.Instance.GameState == GameStates.Normal)
            {
                return;
            }
            GameRoot.Instance.GameState = GameStates.Normal;
            // The loser is the name prefix: "Enemy_12" gives "Enemy", so isWin is true.
            var loser = gyro.name.Split('_')[0];
            battleInfo["loser"] = loser;
            battleInfo["gameTime"] = totalTime;
            // The result goes back into the shared dictionary with "loser" and "gameTime" added
            // for the views that read it.
            TempMessage.Set("BATTLE_INFO", battleInfo);
            Debug.Log(gyro.name + "最后死亡表现");
            bool isWin = false;
            switch (loser)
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
            EventCenter.Broadcast<bool>(EventCode.GAME_OVER_EVENT, isWin);
            BattleControl.Instance.PlayCloseUpView(gyro);
            // After a 3.5 s close-up, GameOver sets the state to Normal again.
            WaitTimeManager.WaitTime(3.5f, () => {
                GameOver();
                Debug.LogFormat("等待{0}秒后回调", 5);
            });
            
        }
    }

    /// <summary>
    /// Tops in pre_die_gyros lose slope and spin faster as they weaken. For example, slope 50 at 60
    /// fps drops 2 per frame to 20 in 15 frames, then 5 per frame, reaching 0 about 4 frames later.
    /// </summary>
    private void PlayPreDieAction()
    {
        // die_gyros is rebuilt from scratch every frame from the current pre_die_gyros. A top that
        // has already died stays in pre_die_gyros until it is destroyed, but is skipped here.
        die_gyros.Clear();
        foreach (GameObject gyro in pre_die_gyros)
        {
            if (gyro == null || gyro.GetComponent<GyroInfo>().isDeath)
                continue;
            GyroController controller = gyro.GetComponent<GyroController>();
            if (controller.Slope <= 20f)
            {
                controller.Slope -= 300f * Time.deltaTime;
            } else
            {
                controller.Slope -= 120f * Time.deltaTime;
            }
            
            if (controller.Slope <= 0)
            {
                // A top whose slope and spin both reach zero in the same frame is added here
                // twice.
                die_gyros.Add(gyro);
            }

            // Below 200 the spin loss rises from 700 to 1200 per second.
            if (controller.CurRotateSpeed <= 200f)
            {
                controller.CurRotateSpeed -= 1200f * Time.deltaTime;
            }
            else
            {
                controller.CurRotateSpeed -= 700f * Time.deltaTime;
            }
            
            if (controller.CurRotateSpeed <= 0)
            {
                die_gyros.Add(gyro);
            }
        }
    }

    public override void OnGUI()
    {
        // Debug overlay: one 30-pixel row per live simulated top, then the frame rate and win_name
        // below them.
        if (GameRoot.Instance.GameState == GameStates.Battle)
        {
            int offset = 0;
            int height = 30;
            foreach (GameObject gyro in gyros)
            {
                if (gyro != null)
                {
                    GyroController controller = gyro.GetComponent<GyroController>();
                    GUI.TextField(new Rect(10, 10 + offset * height, 350, height),
                        string.Format("rotate={0}  speed={1}  slope={2}", controller.CurRotateSpeed.ToString("f3"), controller.Velocity.ToString("f3"), controller.Slope.ToString("f3")));
                    offset += 1;
                }
            }
            // The frame rate comes from one frame's delta, so it changes every frame.
            GUI.TextField(new Rect(10, 10 + offset * height, 350, height), string.Format("fps={0}", 1.0f / Time.deltaTime));
            GUI.TextField(new Rect(10, 10 + (offset + 1) * height, 350, height), string.Format("winer={0}", win_name));
        }
    }

    /// <summary>
    /// Builds max_unit_count tops from the persistent "gyro0" file, all with the same name. Each
    /// goes straight into gyros without a launch tween, placed within ±2.5 of the world origin,
    /// with about one frame's wait between tops.
    /// </summary>
    private IEnumerator CreateGyroToPlay()
    {
        for (int i = 0; i < max_unit_count; i++)
        {
            GameObject gyro = GyroUtility.BulidGyro(string.Format(AssetsPath.PersPath.GYRO_INFO_PERSISTENT_DIR + "/gyro{0}", 0));
            gyro.name = string.Format("GyroController{0}", 0);
            gyros.Add(gyro);

            float borderX = 2.5f;
            float borderZ = 2.5f;
            var pos = GetBornPosition(gyro.transform, new Vector3(UnityEngine.Random.Range(-borderX, borderX), 0, UnityEngine.Random.Range(-borderZ, borderZ)));
            gyro.transform.position = pos;
            gyro.GetComponent<GyroController>().BornPosirion = pos;
            gyro.GetComponent<GyroController>().CurPosirion = pos;

            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// Places a given top within ±2.5 units of centerPos and puts it into gyros at once, with no
    /// tween, so it is simulated from the next Update.
    /// </summary>
    private GameObject CreateGyro(GameObject gyro)
    {
        gyro.GetComponent<GyroController>().enabled = true;
        gyros.Add(gyro);

        float borderX = 2.5f;
        float borderZ = 2.5f;
        var pos = GetBornPosition(gyro.transform, new Vector3(UnityEngine.Random.Range(centerPos.x - borderX, centerPos.x + borderX), 0, UnityEngine.Random.Range(centerPos.z - borderZ, centerPos.z + borderZ)));
        gyro.transform.position = pos;
        gyro.GetComponent<GyroController>().BornPosirion = pos;
        gyro.GetComponent<GyroController>().CurPosirion = pos;
        return gyro;
    }  

}
