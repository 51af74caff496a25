/*
 * Singleton that supplies two kinds of assets: skin-grade display models chosen by rarity, and
 * design textures built from stored design data. GetSkinGradeModel instantiates a prefab and
 * records its rarity in PrefabInfo. RecycleSkinGradeModel parks such objects, inactive, under the
 * manager in skinModelList. Design textures are cached per id in a static dictionary shared by
 * every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GyroResManager : MMOSingleton<GyroResManager> {

    /// <summary>
    /// 找到存储id纹理路径
    /// </summary>
    private static Dictionary<int, Texture2D> t2dDict = new Dictionary<int, Texture2D>();   // 目前的陀螺纹理


    /// <summary>
    /// 外皮展示栏对象池
    /// </summary>
    private List<GameObject> skinModelList = new List<GameObject>();

    //最大池容量
    private int skinModelMaxCount = 100;

    public GameObject GetSkinGradeModel(AllEnum.RarityType type) {
        GameObject item;
        string path = "";
        switch (type) {
            case AllEnum.RarityType.Grade_C:
                path = AssetsName.PrefabName.skinModel_1;
                break;
            case AllEnum.RarityType.Grade_B:
                path = AssetsName.PrefabName.skinModel_2;
                break;
            case AllEnum.RarityType.Grade_A:
                path = AssetsName.PrefabName.skinModel_3;
                break;
            case AllEnum.RarityType.Grade_S:
                path = AssetsName.PrefabName.skinModel_4;
                break;
            default:
                break;
        }
        // The prefab comes from a fixed folder, under the name chosen by rarity above.
        item = GameObject.Instantiate(Singleton<ResManager>.Instance.GetPrefab("Prefabs/Scene/CollectScene/GyroSkinModel", path));

        PrefabInfo info = item.GetComponent<PrefabInfo>();
        if (info == null) {
            info = item.AddComponent<PrefabInfo>();
        }
        info.rarityType = type;

        return item;
    }

    public void RecycleSkinGradeModel(GameObject item) {
        // Only objects tagged by GetSkinGradeModel are taken back, and the Contains check keeps a
        // single entry per object.
        if (item.GetComponent<PrefabInfo>() == null) {
            return;
        }

        if (!skinModelList.Contains(item)) {
            // Detaching first and setting scale 1 gives a world scale of 1; SetParent keeps world
            // values by default, so the object keeps that size under the manager.
            item.transform.parent = null;
            item.transform.localScale = Vector3.one;
            item.transform.SetParent(transform);
            item.SetActive(false);
            skinModelList.Add(item);
        }
    }

    /// <summary>
    /// 获取陀螺设计纹理
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Texture2D GetGyroDesgin(int id) {
        Texture2D t = null;

        if (t2dDict.ContainsKey(id)) {
            t = t2dDict[id];
            // A destroyed Texture2D compares equal to null in Unity, so a stale entry is removed
            // and rebuilt below.
            if (t != null) {
                return t;
            }
            else {
                Debug.LogWarningFormat("移除无效路径资源:{0}  Texture2D", id);
                t2dDict.Remove(id);
            }
        }

        // The texture is built from the design record's ComJson, the same height-to-radius table
        // format that GenerateGyro loads.
        t = Utility.GyroUtility.CreateTexture2D(
                JsonUtility.FromJson<SerializationDictionary<float, float>>(
                    Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById(id).ComJson).ToDictionary()
                );
        if (t == null) {
            Debug.LogFormat("生成Texture2D失败,{0}  ", id);
            return null;
        }
        else {
            Debug.LogFormat("生成 :DesginTexture2D {0} ", id);
            t2dDict[id] = t;
            return t;
        }
    }

    public void OnRelease() {
    }
}
