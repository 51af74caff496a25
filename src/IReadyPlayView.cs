using UnityEngine.Events;

/// <summary>
/// Ready-play view contract: named button registration and CloseView only.
/// </summary>
public interface IReadyPlayView : IViewBase
{
	/// <summary>
	/// 按钮注册
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);

	/// <summary>
	/// 界面关闭
	/// </summary>
	void CloseView();
}
