/*
 * Keeps the first instance across scene loads and spawns mGameRoot under it; any later duplicate
 * destroys itself.
 */
using UnityEngine;

public class DontDestroyObj : MonoBehaviour
{
    public GameObject mGameRoot;
    private static DontDestroyObj _instance;
    private void Awake()
    {
       if(_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);

        Instantiate(mGameRoot, transform);
    }
}
