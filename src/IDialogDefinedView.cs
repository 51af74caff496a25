/*
 * A view whose only added member registers a button action by name.
 */
using UnityEngine.Events;

public interface IDialogDefinedView : IViewBase
{
	/// <summary>
	/// 按钮事件注册
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);
}
