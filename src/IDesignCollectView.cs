using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Design collection view. UpdateRadarInfo also takes a durability value. SetGridInfo expects a
/// grid GameObject such as one returned by CreateGrid, filled from UserGyroDesignInfo.
/// </summary>
public interface IDesignCollectView : IViewBase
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
	/// 设置陀螺展示形象
	/// </summary>
	void SetGyroPreViewPos(Texture currentSkinIcon);

	/// <summary>
	/// 设置Grid的信息
	/// </summary>
	void SetGridInfo(GameObject gridGo, UserGyroDesignInfo info);

	/// <summary>
	/// 根据资源名称获取图片
	/// </summary>
	Texture GetSkinIcon(string resName);

	/// <summary>
	/// 更新陀螺属性值
	/// </summary>
	void UpdateRadarInfo(GyroAttribute attribute, float durabilityValue);

	/// <summary>
	/// 创建格子
	/// </summary>
	GameObject CreateGrid();

	/// <summary>
	/// 加载陀螺设计部件
	/// </summary>
	void SetGyroComDesign(UserGyroDesignInfo designInfo);

	/// <summary>
	/// 关闭界面
	/// </summary>
	void CloseView();
}
