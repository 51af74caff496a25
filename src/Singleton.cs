/*
 * Creates one T lazily through its public parameterless constructor on first access of Instance.
 * Init runs inside the constructor, before Instance stores the object, so Init must not read
 * Instance.
 */
using UnityEngine;

/// <summary>
/// 普通的单例类
/// </summary>
public abstract  class Singleton<T>
    where T : class, new()
{
    protected static T _instance;

    //公共属性 可以通过Instance来访问私有的变量_instance
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }
    }

    protected Singleton()
    {
        if (_instance != null)
        {
            Debug.LogError("This " + typeof(T) + "Singleton Instance is not null!!!");
        }

        Init();
    }
    public virtual void Init()
    {

    }
}
