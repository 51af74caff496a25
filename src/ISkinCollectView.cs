using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Skin collection view. Parallels the design collection view, with SetGyroComSkin in place of
/// SetGyroComDesign and grids filled from UserGyroSkinInfo.
/// </summary>
public interface ISkinCollectView : IViewBase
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
	/// 加载陀螺皮肤上半部
	/// </summary>
	void SetGyroComSkin(UserGyroSkinInfo skinInfo);

	/// <summary>
	/// 设置Grid的信息
	/// </summary>
	void SetGridInfo(GameObject gridGo, UserGyroSkinInfo info);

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
	/// 关闭界面
	/// </summary>
	void CloseView();

	//界面分组切换
	void SwitchTogGroup(AllEnum.PropType type);

	//切换按钮背景框
	void SwitchButtonBg(GameObject curSelectBtn);

	//重置稀有度toggle
	void ResetRarityTogs();

	//回收组件
	void RecycleCom();
}
