using UnityEngine;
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
        // The views of the scene left behind are hidden; they stay cached for the next GetView.
        if (scene.name != "00.LoginScene")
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
                ShowView("Prefabs/UI/Common", "BottomBarView");
                ShowView("Prefabs/UI/Common", "TopBarView");
                break;
        }
    }

    private static GameObject ShowView(string filePath, string fileName)
    {
        GameObject view = MMOSingleton<UIManager>.Instance.GetView(filePath, fileName);
        MMOSingleton<UIManager>.Instance.ShowView(view);
        return view;
    }
}
