/*
 * A static event table that maps each EventCode to one combined delegate. AddListener and
 * RemoveListener first check that the stored delegate and the new callback have the same type. On
 * a mismatch they log an error and change nothing. Broadcast casts the stored delegate to the
 * matching callback type and calls every listener at once. When the last listener is removed, the
 * code's entry is deleted, so later broadcasts return without doing anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件中心：按 EventCode 登记回调，广播时调用。
/// 一个事件码只能挂同一种委托类型，类型不符时只报错，不抛异常。
/// </summary>
public static class EventCenter
{
    /// <summary>
    /// Each value is a multicast delegate holding all listeners for that code, or null just after
    /// the entry is created.
    /// </summary>
    private static Dictionary<EventCode, Delegate> m_EventTable = new Dictionary<EventCode, Delegate>();

    #region 添加监听
    public static void AddListener(EventCode eventCode, CallBack callBack)
    {
        if (OnListenerAdding(eventCode, callBack))
        {
            // The first add combines with the null placeholder, and that returns the callback
            // itself.
            m_EventTable[eventCode] = Delegate.Combine(m_EventTable[eventCode], callBack);
        }
    }

    public static void AddListener<T>(EventCode eventCode, CallBack<T> callBack)
    {
        if (OnListenerAdding(eventCode, callBack))
        {
            m_EventTable[eventCode] = Delegate.Combine(m_EventTable[eventCode], callBack);
        }
    }
    #endregion

    #region 移除监听
    public static void RemoveListener(EventCode eventCode, CallBack callBack)
    {
        if (OnListenerRemoving(eventCode, callBack))
        {
            // Delegate.Remove returns null once the last callback is gone. If the callback was
            // never added, it returns the delegate unchanged.
            OnListenerRemoved(eventCode, Delegate.Remove(m_EventTable[eventCode], callBack));
        }
    }

    public static void RemoveListener<T>(EventCode eventCode, CallBack<T> callBack)
    {
        if (OnListenerRemoving(eventCode, callBack))
        {
            OnListenerRemoved(eventCode, Delegate.Remove(m_EventTable[eventCode], callBack));
        }
    }
    #endregion

    #region 广播
    public static void Broadcast(EventCode eventCode)
    {
        Delegate d;
        // An event with no listeners is silently ignored.
        if (!m_EventTable.TryGetValue(eventCode, out d))
        {
            return;
        }

        // A delegate combined from several CallBack instances is still a CallBack, so this cast
        // calls every listener.
        CallBack callBack = d as CallBack;
        if (callBack == null)
        {
            Debug.LogErrorFormat("广播事件错误：事件{0}的监听类型为{1}，不是无参的 CallBack", eventCode, d.GetType());
            return;
        }
        callBack();
    }

    public static void Broadcast<T>(EventCode eventCode, T arg)
    {
        Delegate d;
        if (!m_EventTable.TryGetValue(eventCode, out d))
        {
            return;
        }

        // A listener registered with a different T fails this cast and is reported instead of
        // being called.
        CallBack<T> callBack = d as CallBack<T>;
        if (callBack == null)
        {
            Debug.LogErrorFormat("广播事件错误：事件{0}的监听类型为{1}，不是 CallBack<{2}>", eventCode, d.GetType(), typeof(T));
            return;
        }
        callBack(arg);
    }
    #endregion

    /// <summary>
    /// 添加前检查：已有的委托类型必须与新的一致
    /// </summary>
    private static bool OnListenerAdding(EventCode eventCode, Delegate callBack)
    {
        Delegate d;
        if (!m_EventTable.TryGetValue(eventCode, out d))
        {
            // The null placeholder lets the caller index the entry and combine into it straight
            // away.
            m_EventTable.Add(eventCode, null);
            return true;
        }
        // A null entry accepts any type. Only an existing delegate can conflict.
        if (d != null && d.GetType() != callBack.GetType())
        {
            Debug.LogErrorFormat("添加监听错误：事件{0}已有{1}类型的监听，不能再添加{2}类型的监听", eventCode, d.GetType(), callBack.GetType());
            return false;
        }
        return true;
    }

    private static bool OnListenerRemoving(EventCode eventCode, Delegate callBack)
    {
        Delegate d;
        if (!m_EventTable.TryGetValue(eventCode, out d))
        {
            // Removing from an unknown code does nothing.
            return false;
        }
        if (d != null && d.GetType() != callBack.GetType())
        {
            Debug.LogErrorFormat("移除监听错误：事件{0}的监听类型为{1}，要移除的是{2}类型", eventCode, d.GetType(), callBack.GetType());
            return false;
        }
        return true;
    }

    /// <summary>
    /// 没有监听了就移除这个事件码
    /// </summary>
    private static void OnListenerRemoved(EventCode eventCode, Delegate rest)
    {
        // Deleting the empty entry means the next AddListener can register a different delegate
        // type for this code.
        if (rest == null)
        {
            m_EventTable.Remove(eventCode);
        }
        else
        {
            m_EventTable[eventCode] = rest;
        }
    }
}
