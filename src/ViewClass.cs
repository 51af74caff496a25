/*
 * Base component giving each view a UI layer, defaulting to UI_Normal.
 */
using UnityEngine;

/// <summary>
/// 管理ui类
/// </summary>
public abstract class ViewClass : MonoBehaviour
{
    public AllEnum.UILayerType m_UILayer = AllEnum.UILayerType.UI_Normal;
}
