/*
 * Base for panels that forwards each Unity lifecycle callback first to an overridable view hook
 * and then, if one is set, to the matching hook of a ViewBaseControl, so panel logic can live in
 * the control.
 */
using UnityEngine;

/// <summary>
/// UI面板基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class ViewBase<T> : ViewClass,IViewBase where T:IViewBase
{
    private ViewBaseControl<T> mControl;
    public void SetViewControl(ViewBaseControl<T> control)
    {
        mControl = control;

    }

    //在继承这个抽象类的子类里面重写下面的方法来实现功能
    //在MonoBehaviour里面，Awake是同一个面板第一次打开的时候才会执行。执行一次
    // OnEnable是同一个面板，每一次打开的时候都会执行，执行多次。
    public virtual void OnViewAwake()
    {

    }
    public virtual void OnViewEnable()
    {

    }
    public virtual void OnViewStart()
    {

    }
    public virtual void OnViewUpdate()
    {

    }
    public virtual void OnViewDisable()
    {

    }
    public virtual void OnViewDestroy()
    {

    }


    //以下方法都是系统方法，用于调用子类的方法
    private void Awake()
    {
        // For an active prefab, Awake and OnEnable run during Instantiate, before SetViewControl
        // can be called, so a control assigned afterwards receives callbacks only from Start
        // onward.
        OnViewAwake();


        if (mControl != null)
        {
            mControl.OnViewControlAwake();
        }
    }
    private void OnEnable()
    {
        OnViewEnable();


        if (mControl != null)
        {
            mControl.OnViewControlEnable();
        }
    }
    private void Start()
    {
        OnViewStart();


        if (mControl != null)
        {
            mControl.OnViewControlStart();
        }
    }
    private void Update()
    {
        OnViewUpdate();


        if (mControl != null)
        {
            mControl.OnViewControlUpdate();
        }
    }
    private void OnDisable()
    {
        OnViewDisable();


        if (mControl != null)
        {
            mControl.OnViewControlDisable();
        }
    }
    private void OnDestroy()
    {
        OnViewDestroy();
        if (mControl != null)
        {
            mControl.OnViewControlDestroy();
        }
    }


}
