/*
 * Generic MonoBehaviour singleton: Instance first looks for an existing T in the loaded scenes
 * and, if there is none, creates a GameObject named with the prefix plus the type name and adds T
 * to it.
 */
using UnityEngine;

/// <summary>
/// MMORPG框架使用的单例类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class MMOSingleton<T> : MonoBehaviour where T : MMOSingleton<T>
{
    private const string SINGLETON_PREFIX = "(singleton)";

    protected static T _instance = default(T);

    //创建一个对象锁用来确保在外部创建实例的时候线程安全
    public static readonly object SyncObject = new object();

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (SyncObject)
                {
                    // The component found is cached; later reads return it until it is destroyed
                    // and compares equal to null.
                    _instance = FindObjectOfType<T>();

                    if (_instance == null)
                    {
                        //创建一个GameObject对象，然后挂载需要创建实例的类的类名
                        _instance = new GameObject(SINGLETON_PREFIX + typeof(T)).AddComponent<T>();

                        if (_instance == null)
                        {
                            Debug.LogErrorFormat("SingletonOfMono<{0}> 添加错误！", typeof(T));
                        }
                    }
                }
            }
            return _instance;
        }
    }
}
