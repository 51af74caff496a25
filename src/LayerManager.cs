/*
 * Keeps one list of view GameObjects per UI layer type. Each registered view gets its own
 * overriding Canvas whose sortingOrder is the layer's enum value, so views in a higher-valued
 * layer draw above lower ones. AddViewToLayer finds the list through GetListOfLayer, skips views
 * already present, then sets up the canvas. The close methods deactivate views and drop them from
 * their lists without destroying them. After OnDestroy every list field is null, so the instance
 * can't be used again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 层级管理器
/// </summary>
public class LayerManager
{
    /// <summary>
    /// Six lists, one per layer value that GetListOfLayer handles; the constructor creates them all
    /// and only OnDestroy sets them to null.
    /// </summary>
    private List<GameObject> m_DefaultList;
    private List<GameObject> m_BackgroundList;
    private List<GameObject> m_NormalList;
    private List<GameObject> m_OverViewList;
    private List<GameObject> m_GuideViewList;
    private List<GameObject> m_ToastViewList;
    /// <summary>
    /// 构造函数  这里面添加了6种UILayerType的对应变量
    /// </summary>
    public LayerManager()
    {
        m_DefaultList = new List<GameObject>();
        m_BackgroundList = new List<GameObject>();
        m_NormalList = new List<GameObject>();
        m_OverViewList = new List<GameObject>();
        m_GuideViewList = new List<GameObject>();
        m_ToastViewList = new List<GameObject>();
    }


    /// <summary>
    ///  层级管理器 添加层级
    /// </summary>
    /// <param name="view"></param>
    /// <param name="layerType"></param>
    public void AddViewToLayer(GameObject view, AllEnum.UILayerType layerType)
    {
        // A layer value not covered by GetListOfLayer's switch gives null, so the view is logged
        // and left unregistered.
        List<GameObject> listLayer = GetListOfLayer(layerType);
        if (listLayer == null)
        {
            Debug.LogErrorFormat("{0} 列表为空 ", layerType.ToString());
            return;
        }
        //防止重复添加
        if (!listLayer.Contains(view))
        {
            listLayer.Add(view);
            // Canvas setup happens only on first registration; showing a view that is already
            // listed leaves its canvas as it is.
            SetViewLayer(view, layerType);
        }
    }
    /// <summary>
    /// 具体设置一个UI显示画布的层级
    /// </summary>
    /// <param name="view"> 一个包含了Canvas组件的gameObject对象</param>
    /// <param name="layer"> 这个Canvas的层级sortingOrder</param>
    public void SetViewLayer(GameObject view, AllEnum.UILayerType layer)
    {
        Canvas canvas = view.GetComponent<Canvas>();
        if (canvas == null)
        {
            // A view without its own Canvas gets one, so the sorting override can apply to it.
            canvas = view.AddComponent<Canvas>();
        }
        canvas.overrideSorting = true;// 重写 排序覆盖
        // The enum's numeric value is the sort order, so the order of values in UILayerType
        // decides which layer draws on top.
        canvas.sortingOrder = (int)layer;// UI层级大小
        canvas.enabled = false;
        canvas.enabled = true;

        // A nested canvas needs its own GraphicRaycaster for its graphics to receive pointer
        // events; one is added only if missing.
        if (view.GetComponent<GraphicRaycaster>() == null) // 用于生成射线 激活交互事件
        {
            view.AddComponent<GraphicRaycaster>();
        }
    }
    /// <summary>
    /// 获得当前所有的视图View对象
    /// </summary>
    /// <returns></returns>
    public List<GameObject> GetAllList()
    {
        // Returns a new list in layer order, so changing it doesn't touch the stored lists.
        List<GameObject> list = new List<GameObject>();
        list.AddRange(m_DefaultList);
        list.AddRange(m_BackgroundList);
        list.AddRange(m_NormalList);
        list.AddRange(m_OverViewList);
        list.AddRange(m_GuideViewList);
        list.AddRange(m_ToastViewList);
        return list;
    }

    /// <summary>
    /// 根据UI显示层级类型获得对应的视图列表
    /// </summary>
    /// <param name="layer"></param>
    /// <returns></returns>
    public List<GameObject> GetListOfLayer(AllEnum.UILayerType layer)
    {
        List<GameObject> viewList;
        switch (layer)
        {
            case AllEnum.UILayerType.UI_DefaultLayer:
                viewList = m_DefaultList;
                break;
            case AllEnum.UILayerType.UI_Background:
                viewList = m_BackgroundList;
                break;
            case AllEnum.UILayerType.UI_Normal:
                viewList = m_NormalList;
                break;
            case AllEnum.UILayerType.UI_GuideView:
                viewList = m_GuideViewList;
                break;
            case AllEnum.UILayerType.UI_OverView:
                viewList = m_OverViewList;
                break;
            case AllEnum.UILayerType.UI_ToastView:
                viewList = m_ToastViewList;
                break;
            default:
                viewList = null;
                break;
        }
        return viewList;
    }

    /// <summary>
    /// 层级管理器使用，关闭全部视图
    /// </summary>
    /// <returns></returns>
    public bool CloseAllView()
    {
        ClearList(m_DefaultList);
        ClearList(m_BackgroundList);
        ClearList(m_NormalList);
        ClearList(m_OverViewList);
        ClearList(m_GuideViewList);
        ClearList(m_ToastViewList);
        return true;
    }

    /// <summary>
    /// 层级管理器使用，关闭某一层级的全部视图
    /// </summary>
    /// <returns></returns>
    public bool CloseAllViewFromLayer(AllEnum.UILayerType layer)
    {
        List<GameObject> viewList = GetListOfLayer(layer);
        ClearList(viewList);
        return true;
    }

    /// <summary>
    /// 层级管理器使用，关闭某个层级某个视图
    /// </summary>
    public bool CloseViewFromLayer(GameObject view, AllEnum.UILayerType layer)
    {
        List<GameObject> viewList = GetListOfLayer(layer);
        // The view is deactivated even if it isn't in the list; List.Remove then just returns
        // false.
        view.SetActive(false);
        viewList.Remove(view);
        return true;
    }
    /// <summary>
    /// 层级管理器使用，关闭某一试图
    /// </summary>
    public bool CloseViewFromLayer(GameObject view)
    {
        // The layer comes from the view's ViewClass component, so views without one are logged and
        // false is returned.
        ViewClass viewClass = view.GetComponent<ViewClass>();
        if (viewClass == null)
        {
            Debug.LogFormat("CloseView {0} Filled,Check is have ViewClass components", view.name);
            return false;
        }
        return CloseViewFromLayer(view, viewClass.m_UILayer);
    }

    /// <summary>
    /// 层级管理器使用，清除列表中除行为以外元素
    /// </summary>
    private void ClearOtherOfList(List<GameObject> list, GameObject view)
    {
        // Iterates over a copy because removing from a list inside a foreach over that same list
        // throws.
        List<GameObject> copyList = new List<GameObject>(list);
        foreach (GameObject otherView in copyList)
        {
            if (otherView != null && otherView != view)
            {
                otherView.SetActive(false);
                list.Remove(otherView);
            }
        }
    }
    /// <summary>
    /// 层级管理器使用，清除列表中所有元素
    /// </summary>
    private void ClearList(List<GameObject> list)
    {
        // Entries destroyed elsewhere compare equal to null and are skipped; Clear then removes
        // them with the rest.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].SetActive(false);
            }
        }
        list.Clear();
    }

    public void OnDestroy()
    {
        // Views are deactivated before the lists are dropped; the GameObjects themselves are not
        // destroyed here.
        CloseAllView();

        m_DefaultList = null;
        m_BackgroundList = null;
        m_NormalList = null;
        m_OverViewList = null;
        m_GuideViewList = null;
        m_ToastViewList = null;
    }
}
