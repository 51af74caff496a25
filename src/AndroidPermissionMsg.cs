using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Android;

public static class AndroidPermissionMsg
{
    public static List<string> permissionList = new List<string>
    {
    };

    private static bool hasPermission = false;


    /// <summary>
    /// 开始申请权限
    /// </summary>
    public static void StartCheckPermission()
    {
        // Requests, in list order, each permission not yet granted. An empty list does nothing.
        for (int i = 0; i < permissionList.Count; i++)
        {
            if (!Permission.HasUserAuthorizedPermission(permissionList[i]))
            {
                Permission.RequestUserPermission(permissionList[i]);
            }
            Debug.Log("申请权限 "+ permissionList[i]);
        }

    }

    static int index = 0; 

    /// <summary>
    /// While permission is not granted, this requests it and schedules a re-check after time seconds.
    /// In the same call it also advances the shared index.
    /// </summary>
    static void Get(string permission ,float time) 
    {
        
        if (!Permission.HasUserAuthorizedPermission(permission))
        {
            Debug.Log("before "+permission);
            Permission.RequestUserPermission(permission);
            Debug.Log("after "+permission);
            WaitTimeManager.WaitTime(time, () =>
            {
                Get(permission,time);
            });
        }
        // index is static and never reset, so the list is walked at most once per run.
        if (index < permissionList.Count - 1) 
        {
            index++;
            Get(permissionList[index], time);
        }
    }


}
