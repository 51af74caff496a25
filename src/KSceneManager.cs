using UnityEngine.SceneManagement;

/// <summary>
/// 场景管理器
/// </summary>
public class KSceneManager : MMOSingleton<KSceneManager>
{
    /// <summary>
    /// 同步加载场景
    /// </summary>
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    public void AsynLoadScene(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
    }
}
