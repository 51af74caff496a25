/*
 * Global root MonoBehaviour. Awake publishes it as the static Instance, and it holds the current
 * GameStates value, which the battle code reads and sets. Every change to the state is logged.
 * IsGameOver is a plain flag. The manager init and release hooks run from Awake and OnDestroy.
 */
using UnityEngine;
using AllEnum;

/// <summary>
/// 游戏根节点 全局管理类
/// </summary>
public class GameRoot : MonoBehaviour
{
    private static GameRoot _instance;//静态的游戏的根节点

    [SerializeField]
    private GameStates _gameState;

    public static GameRoot Instance { get => _instance; }
    public GameStates GameState
    {
        get => _gameState;

        set {
            // The setter logs on every assignment, even when the value is unchanged.
            _gameState = value;
            Debug.Log("游戏状态改变 : " + _gameState.ToString());
        }
    }


    private bool mIsGameOver;

    public bool IsGameOver { get => mIsGameOver; set => mIsGameOver = value; }


    /// <summary>
    /// 进去游戏脚本时调用
    /// </summary>
    void Awake()
    {
      
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("GameRoot 关闭 Log 输出");
        }
    
        // Instance stays null until this Awake runs, and any later GameRoot that awakes replaces
        // it.
        _instance = this;//在awake里赋值
        InitManager();
    }

    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// 摧毁物体时调用
    /// </summary>
    void OnDestroy()
    {
        ReleaseManager();//释放全部manager
    }
    /// <summary>
    /// 初始化游戏管理器
    /// </summary>
    void InitManager()
    {

    }

    /// <summary>
    /// 释放游戏管理器
    /// </summary>
    void ReleaseManager()
    {
       
    }

    /// <summary>
    /// 更新游戏管理器
    /// </summary>
    void UpdateManager()
    {
       

    }

}
