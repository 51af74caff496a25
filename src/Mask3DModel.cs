/*
 * A trigger volume that shows or hides the "icon" child of any collider tagged "UIItem" as it
 * enters or leaves; against reverses both.
 */
using UnityEngine;

public class Mask3DModel : MonoBehaviour
{
    /// <summary>
    /// 遮罩是否是反方向的
    /// </summary>

    public bool against = false;
    /// <summary>
    /// With against false an item is shown on entering and hidden on leaving.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        HideOrShow(col, !against);
    }

    private void OnTriggerExit(Collider col)
    {
        HideOrShow(col, against);
    }

    private void HideOrShow(Collider col, bool isShow)
    {
        if (col.gameObject.tag == "UIItem")
        {
            // Only icons that hold a model are touched.
            if (col.transform.Find("icon").childCount != 0)
            {
                col.transform.Find("icon").gameObject.SetActive(isShow);
            }
        }
    }


}
