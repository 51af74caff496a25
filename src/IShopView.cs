using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shop view. Each grid setter binds two actions per grid, one to buy and one to show details.
/// ShowDesignItemInfo takes loose fields instead of a GyroDesignBaseInfo, unlike the skin and glue
/// forms.
/// </summary>
public interface IShopView : IViewBase
{
	/// <summary>
	/// 界面按钮调用
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);

	/// <summary>
	/// 皮肤商店格子信息设置
	/// </summary>
	void SetSkinGridInfo(GameObject gridGo, GyroSkinBaseInfo info, UnityAction buyAction, UnityAction showInfoAction);

	/// <summary>
	/// 设计组件商店格子信息设置
	/// </summary>
	void SetDesignGridInfo(GameObject gridGo, GyroDesignBaseInfo info, UnityAction buyAction, UnityAction showInfoAction);

	/// <summary>
	/// 修补剂商店格子信息设置
	/// </summary>
	void SetGlueGridInfo(GameObject gridGo, GlueBaseInfo info, UnityAction buyAction, UnityAction showInfoAction);

	/// <summary>
	/// 展示商店物品详细信息
	/// </summary>
	void ShowSkinItemInfo(GameObject gridGo, GyroSkinBaseInfo info);

	/// <summary>
	/// 展示商店物品详细信息
	/// </summary>
	void ShowDesignItemInfo(Texture icon, string propName, string Introduce, AllEnum.RarityType type);

	/// <summary>
	/// 展示商店物品详细信息
	/// </summary>
	void ShowGlueItemInfo(GameObject gridGo, GlueBaseInfo info);

	/// <summary>
	/// 创建组件物体格子
	/// </summary>
	GameObject CreateGrid();

	/// <summary>
	/// 展示时间信息
	/// </summary>
	void ShowTime(string time);
}
