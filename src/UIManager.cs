/*
 * Singleton that builds, caches and shows UI views under mainCanvas. GetView instantiates a prefab
 * from ResManager once per path key and caches the instance. ShowView then parents the view,
 * registers it with the LayerManager for sorting and activates it. The close methods only
 * deactivate, except CloseAllView with clearing, which also unregisters and destroys every cached
 * view. Awake and OnDestroy create and release the cache and layer manager, and the orientation
 * switch rewrites the parent CanvasScaler's reference resolution.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// UI 管理器
/// </summary>
public class UIManager : MMOSingleton<UIManager>
{
    /// <summary>
    /// Read from the parent object in OnInit, so this component must sit under the scaled root
    /// canvas.
    /// </summary>
    private CanvasScaler m_UIRootCanvasScaler;

    //UI根节点
    public Transform mainCanvas;
    // 层级管理器
    private LayerManager m_LayerManager;

    // UI视图列表字典
    private Dictionary<string, GameObject> viewDict;

    private void Awake()
    {
        OnInit();
    }
    private void OnDestroy()
    {
        OnRelease();
    }
    #region 方法
    /// <summary>
    /// 进行中UI初始化
    /// </summary>
    public void OnInit()
    {
        // 获取Canvas组件对象  通过父子关系取得父对象中的Canvas组件
        m_UIRootCanvasScaler = transform.parent.GetComponent<CanvasScaler>();
        // 创建视图存储字典
        viewDict = new Dictionary<string, GameObject>();
        // 创建创建层级管理器
        m_LayerManager = new LayerManager();
    }

    /// <summary>
    /// 退出UI中运行
    /// </summary>
    public void OnRelease()
    {
        if (m_LayerManager != null)
        {
            m_LayerManager.OnDestroy();
            m_LayerManager = null;
        }
        // viewDict is null after this, so the manager can't serve views after OnRelease.
        viewDict.Clear();
        viewDict = null;
    }

    /// <summary>
    /// 获取视图
    /// </summary>
    /// <returns></returns>
    public GameObject GetView(string filePath, string fileName)
    {
        //拼接Key值判断viewDict中是否已有  在字典里读取
        string key = filePath + "/" + fileName;
        // The key joins path and name, so "UI" and "Bag" give "UI/Bag"; requesting the same view
        // twice returns the same instance.
        GameObject go = null;
        if (viewDict.ContainsKey(key))
        {
            go = viewDict[key];
            // A cached instance destroyed elsewhere compares equal to null under Unity's overload,
            // so its entry is removed and the prefab is instantiated again.
            if (go != null)//这里有一个判空，如果读取失败的话，就让go=null，然后再往下执行就好了
            {
                Debug.LogFormat("从缓存中读取的:{0}", key);
                return go;
            }
            else
            {
                viewDict.Remove(key);
            }
        }
        //资源管理器读取  从资源管理器读取
        go = ResManager.Instance.GetPrefab(key);
        ////资源管理器读取判空
        if (go == null)
        {
            Debug.LogErrorFormat("从资源管理器获取失败:{0}", key);
            return null;
        }
        // Placed under mainCanvas but not registered in a layer until ShowView.
        GameObject viewGameObject = Instantiate(go, mainCanvas.transform);
        viewDict.Add(key, viewGameObject);

        Debug.LogFormat("从资源管理器中读取的:{0}", key);

        return viewGameObject;
    }

    /// <summary>
    /// 显示视图  把对应的预设体显示出来
    /// </summary>
    /// <param name="view"></param>
    /// <returns></returns>
    public bool ShowView(GameObject view)
    {
        // Views must carry a ViewClass, because its m_UILayer chooses the layer list and the sort
        // order.
        ViewClass viewClass = view.GetComponent<ViewClass>();
        if (viewClass == null)
        {
            Debug.LogErrorFormat("{0} UI上并未挂载 ViewClass基类", view.name);
            return false;
        }
        //将当前试图添加到主canvas上
        AddViewToContainer(view, mainCanvas);
        //将此试图添加到对应的层级列表中
        m_LayerManager.AddViewToLayer(view, viewClass.m_UILayer);
        //视图显示在屏幕上
        view.SetActive(true);
        return true;
    }

    /// <summary>
    /// 关闭试图
    /// </summary>
    /// <param name="view"></param>
    /// <returns></returns>
    public bool CloseView(GameObject view)
    {
        // Only deactivates the view; it stays in its layer list and in the cache.
        view.SetActive(false);
        return true;
    }

    /// <summary>
    /// 深度查找子物体
    /// </summary>
    public Transform FindTheChild(GameObject goParent, string childName)
    {
        // Transform.Find checks direct children first. Otherwise the search recurses depth-first
        // through each child in order and returns the first match, or null if there is none.
        Transform searchTrans = goParent.transform.Find(childName);
        if (searchTrans == null)//查找当前物体中是否有子物体
        {
            foreach (Transform trans in goParent.transform)//当前物体中的所有子物体里面如果有依旧没有
            {
                searchTrans = FindTheChild(trans.gameObject, childName);//进入下级的依次查找直至最终
                if (searchTrans != null)
                {
                    return searchTrans;
                }
            }
        }
        return searchTrans;
    }
    #endregion

    #region 辅助方法
    /// <summary>
    /// 关闭所有视图
    /// </summary>
    public bool CloseAllView(bool isClearCache = true)
    {
        bool isClearAllSucc = true;

        foreach (GameObject view in viewDict.Values)
        {
            // With clearing, each view leaves its layer list and is queued for destruction.
            // Destroy takes effect later in the frame and doesn't touch the dictionary, so
            // iteration stays valid and the dictionary is cleared afterwards.
            view.SetActive(false);
            if (isClearCache)
            {
                m_LayerManager.CloseViewFromLayer(view);
                Destroy(view);
            }
        }
        // With false the instances are kept, and the next GetView reuses them instead of
        // instantiating again. With true they leave their layer lists and are destroyed.
        if (isClearCache)
        {
            viewDict.Clear();
        }

        return isClearAllSucc;
    }

    /// <summary>
    /// 关闭所有视图 其他的
    /// </summary>
    public void CloseOtherView(GameObject target)
    {
        foreach (GameObject view in viewDict.Values)
        {
            if (target != view)
            {
                // Layer registration is unchanged; hidden views stay in their lists.
                view.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 将视图添加到容器
    /// </summary>
    private void AddViewToContainer(GameObject view, Transform mCanvas)
    {
        //设置UI的父物体
        view.transform.SetParent(mCanvas);
        //设置UI的初始位置
        view.transform.localRotation = Quaternion.Euler(Vector3.zero);

    }
    #endregion

    #region 屏幕方向
    /// <summary>
    /// 切换屏幕方向
    /// </summary>
    /// <param name="screenOrientation"></param>
    public void SwitchScreenOrientation(ScreenOrientation screenOrientation)
    {
        Debug.Log("变换屏幕 " + screenOrientation);
        Screen.orientation = screenOrientation;
        // The swap runs only when the current screen size disagrees with the requested
        // orientation.
        if (screenOrientation == ScreenOrientation.Portrait ||          //竖屏
            screenOrientation == ScreenOrientation.PortraitUpsideDown)  //反竖屏
        {
            //screenWidth > screenHeight 当前Canvas仍然是横屏
            if (Screen.width > Screen.height)
            {
                //交换设计长宽
                m_UIRootCanvasScaler.referenceResolution = new Vector2(Screen.height, Screen.width);
                // Example: a 1920x1080 screen switched to portrait gets reference resolution
                // 1080x1920 and matches width (0).
                m_UIRootCanvasScaler.matchWidthOrHeight = 0;
            }
        }
        else if (screenOrientation == ScreenOrientation.Landscape ||   //横屏
                 screenOrientation == ScreenOrientation.LandscapeLeft ||  //反横屏
                 screenOrientation == ScreenOrientation.LandscapeRight)
        {
            if (Screen.width < Screen.height)
            {
                m_UIRootCanvasScaler.referenceResolution = new Vector2(Screen.height, Screen.width);
                // Example: a 1080x1920 screen switched to landscape gets 1920x1080 and matches
                // height (1).
                m_UIRootCanvasScaler.matchWidthOrHeight = 1;
            }
        }
    }
    #endregion
}
