using UnityEngine.Events;

/// <summary>
/// Tab callbacks take a bool for the toggle state, not a plain click action.
/// </summary>
public interface IBottomBarView : IViewBase
{
	/// <summary>
	/// 注册底下切换标签页按钮
	/// </summary>
	void ButtonAddAction(string name, UnityAction<bool> action);

	/// <summary>
	/// 展示灯光组件
	/// </summary>
	void ShowLightBg(string value);

	/// <summary>
	/// 关闭所有组件
	/// </summary>
	void HideAllTog();

	/// <summary>
	/// 关闭界面
	/// </summary>
	void CloseView();
}
