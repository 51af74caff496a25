/*
 * Keeps this object alive across scene loads, from Start onward.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    #region Unity回调
    void Start()
    {
        //场景切换，不销毁
        DontDestroyOnLoad(this);
    }
    #endregion
}
