/*
 * When its scene starts, this component adds the scene camera to CameraManager's stack and shows
 * the illustrated view loaded from its prefab path. When destroyed, it removes the same camera
 * again.
 */
using UnityEngine;

public class illustratedSceneManager : MonoBehaviour
{
    public Camera mainCamera;
    private void Start()
    {
        // The camera that is added here must be the same one removed in OnDestroy, so mainCamera
        // should not be reassigned in between.
        MMOSingleton<CameraManager>.Instance.AddCameraToStackList(mainCamera);

        MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/illustratedScene",
            "illustratedView"));
    }

    private void OnDestroy()
    {
        MMOSingleton<CameraManager>.Instance.RemoveCameraToStackList(mainCamera);
    }
}
