using UnityEngine.Events;

/// <summary>
/// Buttons are identified by a string name passed to ButtonAddAction, not by reference.
/// </summary>
public interface IAccountingView : IViewBase
{
	/// <summary>
	/// 按钮注册事件
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);

	/// <summary>
	/// 关闭界面
	/// </summary>
	void CloseView();
}
