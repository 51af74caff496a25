using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class LoginView : ViewClass
{
    // Start is called before the first frame update
    void Start()
    {
        // Holds the splash screen for 2.1 seconds, then loads the main scene. Invoke looks the
        // method up by name, so renaming LoadMainScene stops the load silently.
        Invoke("LoadMainScene", 2.1f);
    }

    private void LoadMainScene()
    {
        MMOSingleton<KSceneManager>.Instance.LoadScene("01.MainScene");
    }


}
