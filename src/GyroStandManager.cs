/*
 * Manages three display stands, each holding at most one spinning top as the first child of its
 * "Point" transform, and mirrors what the stands hold into the user's last-selected slots. Placing
 * a top goes through ShowGyroInStand: the stand's current top is handed back to GenerateManager, a
 * top is taken from the GyroDict cache or from GenerateManager and reparented under the stand
 * point, and then every stand is rescanned to write its ID, or -1 when empty, into UserInfo and
 * the SelectGyro fields. Stands are matched by GameObject name throughout, so the three stand
 * names must differ. Start builds the cache and stand array, so it must run before any other call.
 */
using System.Collections.Generic;
using UnityEngine;

public class GyroStandManager : MMOSingleton<GyroStandManager>
{
    public GameObject Stand_1;
    public GameObject Stand_2;
    public GameObject Stand_3;
    /// <summary>
    /// Filled in Start in the order stand 1, 2, 3; the loops in SaveAllInfo and SelectDefaultGyro
    /// walk this array.
    /// </summary>
    private GameObject[] StandArray;

    //选择陀螺位置
    public GameObject SelectGyro1;
    public GameObject SelectGyro2;
    public GameObject SelectGyro3;

    //陀螺缓存
    public Dictionary<int, GameObject> GyroDict;

    //选中陀螺材质效果
    public Material standLightMat;
    public Material standNormalMat;
    /// <summary>
    /// An empty string means no stand is highlighted, which SwitchStandMat checks before clearing
    /// the old highlight.
    /// </summary>
    private string curSelectStand = "";

    public string CurSelectStand { get => curSelectStand; set => curSelectStand = value; }
    public UserInfo mUserInfo;



    void Start()
    {
        mUserInfo = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo();
        GyroDict = new Dictionary<int, GameObject>();
        StandArray = new[] { Stand_1, Stand_2, Stand_3 };

        standLightMat = standNormalMat;
        // Inside SelectDefaultGyro, ShowGyroInStand is called with isSave false, so restoring the
        // saved selection does not write it back.
        SelectDefaultGyro();
    }

    //展示台展示陀螺
    public void ShowGyroInStand(int gyroID,string StandName,bool isSave=true)
    {
        //回收当前台上陀螺
        RecycleGyro(StandName);
        GameObject gyroGo;
        // GetStand returns null for an unknown name, so an unknown StandName throws here after the
        // error is logged.
        Transform standParent = GetStand(StandName).transform.Find("Point");

        gyroGo = GetGryo(gyroID);
        // If no top can be obtained the stand stays empty; with isSave set, the save that follows
        // then writes -1 for that stand.
        if (gyroGo != null)
        {
            SetPosition(gyroGo, standParent);
        }



        if (isSave)
        {
            //保存选中陀螺
            SaveAllInfo();
        }
        
    }

    //设置位置
    void SetPosition(GameObject gyroGo, Transform parent)
    {
        gyroGo.transform.SetParent(parent);
        gyroGo.transform.localPosition = Vector3.zero;
        // The scale is set to a fixed 0.4 whatever scale the top had before.
        gyroGo.transform.localScale = Vector3.one * 0.4f;
    }

    //有相同陀螺
    GameObject StandHaveSame(int gyroID, string StandName)
    {
        foreach (var item in StandArray)
        {
            if(StandName != item.name)
            {
                if(GetGyroByStandName(item.name)!=null&& gyroID== GetGyroByStandName(item.name).GetComponent<GyroInfo>().userGyroInfo.ID)
                {
                    return GetGyroByStandName(item.name);
                }
            }
        }
        return null;
    }

    //保存选中陀螺信息
    void SaveSelectInfo(int gyroID, string StandName, GameObject selectGyro)
    {
        
        // The three checks are separate ifs, not else-ifs, so duplicate stand names would write
        // several slots at once.
        if (Stand_1.name == StandName)
        {
            mUserInfo.LastSelectGyro_1 = gyroID;
            Debug.Log("保存 1号 选择陀螺");
            SelectGyro1 = selectGyro;
        }
        if (Stand_2.name == StandName)
        {
            mUserInfo.LastSelectGyro_2 = gyroID;
            Debug.Log("保存 2号 选择陀螺");
            SelectGyro2 = selectGyro;
        }
        if (Stand_3.name == StandName)
        {
            mUserInfo.LastSelectGyro_3 = gyroID;
            Debug.Log("保存 3号 选择陀螺");
            SelectGyro3 = selectGyro;
        }
    }

    /// <summary>
    /// Rebuilds all three slots from what the scene holds, not from the call that triggered it:
    /// with a top of ID 7 on stand 2 and stands 1 and 3 empty, the result is LastSelectGyro_1 = -1,
    /// LastSelectGyro_2 = 7, LastSelectGyro_3 = -1.
    /// </summary>
    void SaveAllInfo()
    {
        foreach (var item in StandArray)
        {
            

            GameObject curGryo = GetGyroByStandName(item.gameObject.name);

            if (curGryo != null)
            {
                int GyroId = curGryo.GetComponent<GyroInfo>().userGyroInfo.ID;
                SaveSelectInfo(GyroId,item.name, curGryo);
            }
            else
            {
                SaveSelectInfo(-1, item.name, null);
            }

        }
    }

    //获取
    GameObject GetGryo(int gyroId)
    {
        
        GameObject gyroGo;
        //判断是否已经加载
        if (GyroDict.ContainsKey(gyroId))
        {
            // Unity's overloaded comparison treats a destroyed object as null, so a cached top
            // destroyed elsewhere is caught here.
            if (GyroDict[gyroId] != null)
            {
                gyroGo = GyroDict[gyroId];
                gyroGo.SetActive(true);
                return gyroGo;
            }
            else
            {
                //以防上方未销毁直接显示
                GyroDict.Remove(gyroId);
            }
            
        }
        //加载陀螺
        gyroGo = GenerateManager.Instance.GetUserGyroByID(gyroId);
        if (gyroGo == null)
        {
            Debug.Log("陀螺已被销毁");
            return null;
        }
        else
        {
            // Add cannot hit a duplicate key here, because an existing key was either returned or
            // removed above.
            GyroDict.Add(gyroId, gyroGo);
            return gyroGo;
        }
    }

    //获取展示台
    GameObject GetStand(string StandName)
    {

        if (Stand_1.name == StandName)
        {
            return Stand_1;
        }
        if (Stand_2.name == StandName)
        {
            return Stand_2;
        }
        if (Stand_3.name == StandName)
        {
            return Stand_3;
        }

        Debug.LogErrorFormat("没有对应的展示台名称 {0}", StandName);
        return null;

    }

    //通过展示台获取陀螺
    GameObject GetGyroByStandName(string StandName)
    {
        Transform standPoint = GetStand(StandName).transform.Find("Point");
        Debug.Log("childCount------------- "+standPoint.childCount+"  StandName:"+ StandName);
        // Only child index 0 is read; any further children under Point are ignored.
        switch (standPoint.childCount)
        {
            case 0:
                break;
            default:
                GameObject gyroGo = standPoint.GetChild(0).gameObject;
                if (gyroGo != null)
                {
                    return gyroGo;
                }
                break;
        }

        Debug.Log("stand gyro is null");
        return null;
    }

    //回收陀螺
    void RecycleGyro(string StandName)
    {
        GameObject gyroGo = GetGyroByStandName(StandName);
        if (gyroGo != null)
        {

            // The GyroDict entry stays, so a later GetGryo for this ID reuses the same object with
            // SetActive(true) if it still exists.
            GenerateManager.Instance.RecycleGyro(gyroGo);
        }
    }

    //回收所有陀螺
    public void RecycleAllGyro() {
         RecycleGyro(Stand_1.name);
         RecycleGyro(Stand_2.name);
         RecycleGyro(Stand_3.name);
    }

    //展示玩家所选陀螺
    public void SelectDefaultGyro()
    {
        //所有清除选中效果
        foreach (var item in StandArray)
        {
            // Clears the highlight on every stand but leaves CurSelectStand unchanged.
            item.transform.Find("Tai").GetComponent<Renderer>().material = standNormalMat;
            item.transform.Find("Effect").gameObject.SetActive(false);
        }

        UserInfo userInfo = Singleton<UserDataRoot>.Instance.GetUserData().GetInfo();

        // -1 is the empty-stand marker that SaveAllInfo writes.
        if (userInfo.LastSelectGyro_1!=-1)
        {
            ShowGyroInStand(userInfo.LastSelectGyro_1, Stand_1.name,false);
        }
        if(userInfo.LastSelectGyro_2 != -1)
        {
            ShowGyroInStand(userInfo.LastSelectGyro_2, Stand_2.name, false);
        }
        if (userInfo.LastSelectGyro_3 != -1)
        {
            ShowGyroInStand(userInfo.LastSelectGyro_3, Stand_3.name, false);
        }
    }


    //展示台材质效果
    public void SwitchStandMat(string standName) {
        //清除之前的效果
        if(CurSelectStand != "")
        {
            // The previous stand is cleared first; selecting the same stand again turns its effect
            // off and then back on.
            GameObject oldStand = GetStand(CurSelectStand);
            oldStand.transform.Find("Tai").GetComponent<Renderer>().material = standNormalMat;
            oldStand.transform.Find("Effect").gameObject.SetActive(false);
        }



        CurSelectStand = standName;
        GameObject newStand = GetStand(CurSelectStand);
        newStand.transform.Find("Tai").GetComponent<Renderer>().material = standLightMat;
        newStand.transform.Find("Effect").gameObject.SetActive(true);
    }


}
