using UnityEngine;

/// <summary>
/// Tip overlay that closes on any click or tap.
/// </summary>
public class TipView : ViewClass
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            MMOSingleton<UIManager>.Instance.CloseView(gameObject);
        }
    }
}
