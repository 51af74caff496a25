/*
 * Holds the URP camera stack of the main camera so other code can push overlay cameras onto it,
 * remove them, or find and toggle them by name. Start fetches the stack list once. Until then, or
 * when mainCamera is unassigned, stackList stays null and the add and remove methods only log a
 * warning. The name lookups walk the same list. OnDestroy empties the list when the manager goes
 * away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class CameraManager : MMOSingleton<CameraManager>
{
    public Camera UiCamera;//UI摄像机
    public Camera mainCamera;//主摄像机

    /// <summary>
    /// 摄像机列表
    /// </summary>
    private List<Camera> stackList;

    void Start()
    {
        if(mainCamera == null)
        {
            return;
        }
        // This is the stack list URP renders from, and the add and remove methods edit it in
        // place.
        stackList = mainCamera.GetUniversalAdditionalCameraData().cameraStack;
        if(stackList == null)
        {
            Debug.LogWarning("stackList is null :");
            return;
        }
    }

    void OnDestroy()
    {
        if(stackList!=null)
        {
            // Clearing here empties the main camera's stack itself, not only this manager's handle
            // to it.
            stackList.Clear();
            stackList = null;
        }
    }

    /// <summary>
    /// 获取主摄像机
    /// </summary>
    public Camera MainCamera
    {
        get 
        { 
            return mainCamera; 
        }
    }

    /// <summary>
    /// 添加摄像机到栈
    /// </summary>
    /// <param name="targetCamera"></param>
    public void AddCameraToStackList(Camera targetCamera)
    {
        if (stackList == null)
        {
            Debug.LogWarning("stackList is null");
            return;
        }

        // URP only stacks Overlay cameras, so the render type is switched before the camera joins
        // the stack.
        targetCamera.GetUniversalAdditionalCameraData().renderType = CameraRenderType.Overlay;

        // Index 0 is the first overlay drawn after the base camera, so later overlays draw on top
        // of this one; AddCameraToStackListLast appends instead, so that camera draws last, on
        // top.
        stackList.Insert(0, targetCamera);
    }

    public void AddCameraToStackListLast(Camera targetCamera)
    {
        if (stackList == null)
        {
            Debug.LogWarning("stackList is null");
            return;
        }

        targetCamera.GetUniversalAdditionalCameraData().renderType = CameraRenderType.Overlay;

        stackList.Add(targetCamera);
    }

    public Camera GetCameraByName(string name)
    {
        foreach(Camera camera in stackList)
        {
            if(camera.name == name)
            {
                return camera;
            }
        }
        return null;
    }

    /// <summary>
    /// Only the first camera whose name matches is toggled and returned; if none matches, the
    /// method returns null and nothing changes.
    /// </summary>
    public Camera ActiveCameraByName(string name,bool isActive = true)
    {
        foreach (Camera camera in stackList)
        {
            if (camera.name == name)
            {
                camera.gameObject.SetActive(isActive);
                return camera;
            }
        }
        return null;
    }

    

    /// <summary>
    /// 把摄像机移除出栈
    /// </summary>
    /// <param name="targetCamera"></param>
    public void RemoveCameraToStackList(Camera targetCamera)
    {
        if(stackList == null)
        {
            Debug.LogWarning("stackList is null");
            return;
        }

        // List.Remove drops the first matching entry and does nothing if the camera isn't there;
        // the camera keeps its Overlay render type.
        stackList.Remove(targetCamera);
    }


    /// <summary>
    /// 更换天空盒
    /// </summary>
    public void ChangeSkyBox()
    {
        
    }
}
