using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景启动：每个场景加载后，创建该场景中代码查找或绑定的对象，并通过 UIManager 显示场景的入口视图
/// (引擎场景文件不在工程中，由这里代替)
/// </summary>
public static class SceneStarter
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void OnGameLoad()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The views of the scene left behind are hidden; they stay cached for the next GetView
        // (no UIManager yet before the persistent root, nor in the tool scenes).
        if (Object.FindObjectOfType<UIManager>() != null)
        {
            MMOSingleton<UIManager>.Instance.CloseAllView(false);
        }
        switch (scene.name)
        {
            case "00.LoginScene":
                // The persistent root: DontDestroyObj instantiates the GameRoot prefab in its Awake,
                // so the prefab is bound before the object becomes active.
                GameObject root = new GameObject("DontDestroyObj");
                root.SetActive(false);
                root.AddComponent<DontDestroyObj>().mGameRoot = Resources.Load<GameObject>("Prefabs/GameRoot");
                root.SetActive(true);
                ShowView("Prefabs/UI/LoginScene", "LoginView");
                break;
            case "01.MainScene":
                ShowView("Prefabs/UI/MainScene", "MainView");
                ShowBars();
                ShowView("Prefabs/UI/MainScene", "TreasureBoxView");
                ShowBeginnerTip(ref Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().MainSceneTip, AllEnum.BeginnerMessage.MianSceneTip);
                break;
            case "02.GenerateScene":
                CreateSceneObjects("Prefabs/Scene/GenerateScene/GenerateSceneRoot");
                ShowView("Prefabs/UI/GenerateScene", "SelectSkinAndDesignView");
                ShowBars();
                ShowBeginnerTip(ref Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().GenerageSceneTip, AllEnum.BeginnerMessage.GenerateSceneTip);
                break;
            case "03.BattleScene":
                CreateSceneObjects("Prefabs/Scene/BattleScene/BattleSceneRoot");
                ShowView("Prefabs/UI/BattleScene", "ReadyPlayView");
                ShowBars();
                ShowBeginnerTip(ref Singleton<UserDataRoot>.Instance.GetUserData().GetInfo().BattleSceneTip, AllEnum.BeginnerMessage.BattleSceneTip);
                break;
            case "04.ShopScene":
                ShowView("Prefabs/UI/ShopScene", "ShopView");
                ShowBars();
                break;
            case "05.CollectScene":
                new GameObject("PreViewPos").transform.SetParent(new GameObject("CollectSceneCamera").transform);
                // The tab bar is an object of the scene, new on each visit: its OnEnable opens the gyro tab only
                // when that tab is off (a cached view would keep it on).
                Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/CollectScene/GoodsBarView"),
                    new GameObject("Canvas", typeof(Canvas)).transform);
                ShowBars();
                break;
            case "06.illustratedScene":
                // illustratedSceneManager shows its view itself in Start, once its camera is bound.
                GameObject illustratedCamera = new GameObject("illustratedSceneCamera", typeof(Camera));
                new GameObject("PreViewPos").transform.SetParent(illustratedCamera.transform);
                GameObject manager = new GameObject("illustratedSceneManager");
                manager.AddComponent<illustratedSceneManager>().mainCamera = illustratedCamera.GetComponent<Camera>();
                ShowBars();
                break;
            default:
                // 工具场景(编辑器与测试脚本)：场景物体来自 Prefabs/Scene/Tools 下同名的预制体
                Object.Instantiate(Resources.Load<GameObject>("Prefabs/Scene/Tools/" + scene.name));
                break;
        }
    }

    /// <summary>
    /// 创建场景物体，并把场景中的摄像机加入主摄像机的堆栈(先移除已卸载场景留下的摄像机)
    /// </summary>
    private static void CreateSceneObjects(string prefabPath)
    {
        GameObject sceneRoot = Object.Instantiate(Resources.Load<GameObject>(prefabPath));
        MMOSingleton<CameraManager>.Instance.mainCamera.GetUniversalAdditionalCameraData().cameraStack.RemoveAll(camera => camera == null);
        foreach (Camera camera in sceneRoot.GetComponentsInChildren<Camera>(true))
        {
            MMOSingleton<CameraManager>.Instance.AddCameraToStackListLast(camera);
        }
    }

    /// <summary>
    /// 顶部栏与底部栏在每个场景都显示
    /// </summary>
    private static void ShowBars()
    {
        ShowView("Prefabs/UI/Common", "BottomBarView");
        ShowView("Prefabs/UI/Common", "TopBarView");
    }

    /// <summary>
    /// 新手提示：场景第一次进入时显示对应的提示组，并记下已显示
    /// </summary>
    private static void ShowBeginnerTip(ref bool tipShown, AllEnum.BeginnerMessage msg)
    {
        if (!tipShown)
        {
            tipShown = true;
            ShowView("Prefabs/UI/Common", "BeginnerView");
            EventCenter.Broadcast(EventCode.SET_BEGINNER_MESSAGE, msg);
        }
    }

    private static GameObject ShowView(string filePath, string fileName)
    {
        GameObject view = MMOSingleton<UIManager>.Instance.GetView(filePath, fileName);
        MMOSingleton<UIManager>.Instance.ShowView(view);
        return view;
    }
}
