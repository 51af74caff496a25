using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Illustrated view. UpdateRadarInfo takes no durability value, unlike the collection views, and
/// grids are filled from GyroDesignBaseInfo.
/// </summary>
public interface IillustratedView : IViewBase
{
	/// <summary>
	/// 界面按钮调用
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);

	/// <summary>
	/// 界面Toggle按钮调用
	/// </summary>
	void ToggleAddAction(string name, UnityAction<bool> action);

	/// <summary>
	/// 创建格子
	/// </summary>
	GameObject CreateGrid();

	/// <summary>
	/// 展示陀螺
	/// </summary>
	void ShowGyroCom(GyroDesignBaseInfo designInfo);

	/// <summary>
	/// 设置格子信息
	/// </summary>
	void SetGridInfo(GameObject gridGo, GyroDesignBaseInfo info);

	/// <summary>
	/// 更新陀螺属性值
	/// </summary>
	void UpdateRadarInfo(GyroAttribute attribute);

	/// <summary>
	/// 解锁物品
	/// </summary>
	void UnLockItem(GameObject item);
}
