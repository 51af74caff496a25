/*
 * Static helpers for presentation data: they map rarity and treasure-box tiers to display colours
 * and fetch gyro design icons, skin textures, materials, glue sprites and preview models from the
 * resource singletons. Every method is stateless and only forwards to ResManager, GyroResManager
 * or GenerateManager, adding a fallback or some placement where noted.
 */
using AllEnum;
using UnityEngine;
using Utility;

/// <summary>
/// 工具方法管理类
/// </summary>
public class CommonTool 
{

    #region 策划数据方法
    /// <summary>
    /// 根据稀有度获取对应颜色
    /// </summary>
    /// <param name="rarityType"></param>
    /// <returns></returns>
    public static Color32 GetColorByRarity(RarityType rarityType)
    {
        // Any enum value not listed falls through and keeps this default white.
        Color color = Color.white;
        switch(rarityType)
        {
            case RarityType.Grade_C:
                color = Color.white;
                break;
            case RarityType.Grade_B:
                color = Color.green;
                break;
            case RarityType.Grade_A:
                // The four tiers share one palette: white, green, RGB 0,200,255 and RGB
                // 250,111,222, from lowest to highest.
                color = new Color32(0,200,255,255);
                break;
            case RarityType.Grade_S:
                color = new Color32(250,111,222,255);
                break;
        }

        return color;
    }

    /// <summary>
    /// Treasure-box types use the same palette as rarity grades: Common matches Grade_C, Rare
    /// Grade_B, Epic Grade_A and Legend Grade_S.
    /// </summary>
    public static Color32 GetColorByRarity(TreasureBoxType type)
    {
        Color color = Color.white;
        switch (type)
        {
            case TreasureBoxType.Common:
                color = Color.white;
                break;
            case TreasureBoxType.Rare:
                color = Color.green;
                break;
            case TreasureBoxType.Epic:
                color = new Color32(0, 200, 255, 255);
                break;
            case TreasureBoxType.Legend:
                color = new Color32(250, 111, 222, 255);
                break;
        }

        return color;
    }

    /// <summary>
    /// 获取陀螺涂装图标
    /// </summary>
    /// <param name="designId"></param>
    /// <returns></returns>
    public static Texture2D GetDesginIcon(int designId)
    {
        return MMOSingleton<GyroResManager>.Instance.GetGyroDesgin(designId);
    }

    /// <summary>
    /// 获取陀螺皮肤图标
    /// </summary>
    /// <param name="resName"></param>
    /// <returns></returns>
    public static Texture GetSkinIcon(string resName)
    { 
        Texture texture = Singleton<ResManager>.Instance.GetRes<Texture>("Textures/GyroSkin", resName);
        // When the named skin texture isn't found, the texture called "null" in the same folder is
        // returned instead.
        if (texture==null)
        {
            texture = Singleton<ResManager>.Instance.GetRes<Texture>("Textures/GyroSkin", "null");
        }
        return texture;
    }

    /// <summary>
    /// 获取皮肤品阶模型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static GameObject GetSkinGradeModel(RarityType type)
    {
        return MMOSingleton<GyroResManager>.Instance.GetSkinGradeModel(type);
    }

    /// <summary>
    /// 获取皮肤材质
    /// </summary>
    /// <param name="skinName"></param>
    /// <returns></returns>
    public static Material GetSkinMat(string skinName)
    {
        return Singleton<ResManager>.Instance.GetRes<Material>("Materials/SkinMat", skinName);
    }

    /// <summary>
    /// 获取预览陀螺
    /// </summary>
    /// <returns></returns>
    public static GameObject GetPreViewGyroModel(Transform showParent,UserGyroInfo info,float Size = 4f)
    {
        GameObject go = MMOSingleton<GenerateManager>.Instance.GetGyroModel(info);
        // Layer 5 is Unity's built-in UI layer, so the model is moved there for preview display.
        KUnityTools.ChangeGameObjectLayer(go, 5);
        // SetParent is called with no worldPositionStays argument, so the world pose is kept; the
        // next two lines then set the local position and scale relative to showParent.
        go.transform.SetParent(showParent);
        go.transform.localPosition = Vector3.zero;
        // The scale is multiplied, not assigned, so with the default Size 4 a model at local scale
        // 1 ends up at 4.
        go.transform.localScale *= Size;




        return go;
    }


    /// <summary>
    /// 获取胶水图片
    /// </summary>
    /// <returns></returns>
    public static Sprite GetGlueIcon(int ID)
    {
        // The path is built from the ID. For example, ID 3 gives "Sprite/Glue/fix_3". Unlike
        // GetSkinIcon, there is no fallback when the sprite is missing.
        return Singleton<ResManager>.Instance.GetRes<Sprite>("Sprite/Glue/fix_" + ID);
    }



    #endregion
}
