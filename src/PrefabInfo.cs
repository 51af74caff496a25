using UnityEngine;

/// <summary>
/// 预制体信息：记录品阶模型对应的稀有度
/// </summary>
public class PrefabInfo : MonoBehaviour
{
    public AllEnum.RarityType rarityType;
}
