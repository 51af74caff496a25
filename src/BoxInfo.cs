using UnityEngine;

/// <summary>
/// 宝箱模型的标记组件
/// </summary>
public class BoxInfo : MonoBehaviour
{
}
