using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Gyro collection view. SetGyroPreViewPos takes the gyro GameObject itself, while the design
/// collection view passes a Texture. SwitchTogGroup picks panels by AllEnum.PropType.
/// </summary>
public interface IGyroCollectView : IViewBase
{
	/// <summary>
	/// 注册按钮事件
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);

	/// <summary>
	/// 注册Toggle事件
	/// </summary>
	void ToggleAddAction(string name, UnityAction<bool> action);

	/// <summary>
	/// 切换不同类型组件显示界面
	/// </summary>
	void SwitchTogGroup(AllEnum.PropType type);

	/// <summary>
	/// 加载默认陀螺位置
	/// </summary>
	void DefaultSelect();

	/// <summary>
	/// 切换陀螺展示位置
	/// </summary>
	void SetGyroPreViewPos(GameObject currentGyro);

	/// <summary>
	/// 更加陀螺信息在grid上设置
	/// </summary>
	void SetGridInfo(GameObject gridGo, UserGyroInfo info);

	/// <summary>
	/// 更新陀螺雷达
	/// </summary>
	void UpdateRadarInfo(GyroAttribute attribute, float durabilityValue);

	/// <summary>
	/// 创建格子
	/// </summary>
	GameObject CreateGrid();

	/// <summary>
	/// 切换右侧按钮背景
	/// </summary>
	void SwitchButtonBg(GameObject curSelectGo);

	/// <summary>
	/// 更新陀螺皮肤与设计预览
	/// </summary>
	void SetGyroSkinAndDesginInfo(UserGyroInfo info);

	/// <summary>
	/// 关闭界面
	/// </summary>
	void CloseView();
}
