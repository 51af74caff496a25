using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Gyro selection view. ShowGyro is overloaded: by id alone, or by id plus a stand name for the
/// equipped position. GetGrid takes the gyro info.
/// </summary>
public interface ISelectGyroView : IViewBase
{
	/// <summary>
	/// 注册按钮点击事件
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);

	/// <summary>
	/// 创建格子
	/// </summary>
	GameObject GetGrid(UserGyroInfo info);

	/// <summary>
	/// 展示当前选择的陀螺
	/// </summary>
	void ShowGyro(int id);

	/// <summary>
	/// 按照装备位置展示陀螺
	/// </summary>
	void ShowGyro(int id, string standName);

	/// <summary>
	/// 更新陀螺雷达
	/// </summary>
	void UpdateRadarInfo(GyroAttribute attribute, float durabilityValue);

	/// <summary>
	/// 清除组里的所有事件
	/// </summary>
	void RemoveAllTogListener();

	/// <summary>
	/// 设置格子状态
	/// </summary>
	void SetGridInfo(GameObject gridGo, UserGyroInfo info);

	/// <summary>
	/// 回收当前选择的陀螺
	/// </summary>
	void RecycleCurretGyro();

	/// <summary>
	/// 关闭界面
	/// </summary>
	void CloseView();
}
