/*
 * Runs delayed callbacks on a hidden persistent GameObject that the static constructor creates on
 * first use. WaitTime starts a coroutine that waits the given scaled seconds and then invokes the
 * callback. CancelWait stops it and nulls the caller's handle, so a second cancel does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WaitTimeManager
{
    private static TaskBehaviour m_Task = null;
    static WaitTimeManager()
    {
        GameObject go = new GameObject("WaitTimeManager");
        UnityEngine.Object.DontDestroyOnLoad(go);

        m_Task = go.AddComponent<TaskBehaviour>();
    }
    public static Coroutine WaitTime(float time, UnityAction callback)
    {
        return m_Task.StartCoroutine(Coroutine(time, callback));
    }

    public static void CancelWait(ref Coroutine coroutine)
    {
        if (coroutine != null)
        {
            m_Task.StopCoroutine(coroutine);
            coroutine = null;
        }
    }
    private static IEnumerator Coroutine(float time, UnityAction callback)
    {
        yield return new WaitForSeconds(time);
        if (callback != null)
        {
            callback();
        }
    }

    private class TaskBehaviour : MonoBehaviour
    {

    }
}
