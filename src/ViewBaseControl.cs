/*
 * Holds a view through its interface type and offers empty lifecycle hooks that ViewBase calls
 * after the view's own hooks; subclasses override only the hooks they need.
 */
using UnityEngine;

/// <summary>
/// UIManager自带的逻辑控制基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class ViewBaseControl<T> where T: IViewBase
{
    private T m_viewInterface;

    public ViewBaseControl(T viewInterface)
    {
        this.m_viewInterface = viewInterface;
    }
    //获取其他类实现了接口的UI类对象
    public T GetInterface()
    {
        return m_viewInterface;
    }

    /// <summary>
    /// Replaces the interface given to the constructor; GetInterface returns the latest one.
    /// </summary>
    public void SetViewInterface(T viewInterface)
    {
        m_viewInterface = viewInterface;
    }


    public virtual void OnViewControlAwake()
    {

    }
    public virtual void OnViewControlEnable()
    {

    }
    public virtual void OnViewControlStart()
    {

    }
    public virtual void OnViewControlUpdate()
    {

    }
    public virtual void OnViewControlDisable()
    {

    }
    public virtual void OnViewControlDestroy()
    {

    }
}
