/*
 * Schedules one log message five seconds after Start through WaitTimeManager.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaitTimeManagerTest : MonoBehaviour
{
    void Start()
    {
        WaitTimeManager.WaitTime(5.0f, delegate ()
        {
            //5秒之后执行
            //比较方便
            Debug.LogFormat("等待5秒后回调");
        });
    }
}
