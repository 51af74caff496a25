/*
 * Hides the "icon" child of a "UIItem" collider that enters the trigger; there is no exit handler,
 * so it stays hidden.
 */
using UnityEngine;

public class ReMask3DModel : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        HideOrShow(col, false);
    }


    private void HideOrShow(Collider col, bool isShow)
    {
        if (col.gameObject.tag == "UIItem")
        {
            if (col.transform.Find("icon").childCount != 0)
            {
                col.transform.Find("icon").gameObject.SetActive(isShow);
            }          
        }
    }
}
