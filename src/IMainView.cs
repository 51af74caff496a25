using UnityEngine.Events;

/// <summary>
/// Main view contract exposes only named button registration, with no close method.
/// </summary>
public interface IMainView : IViewBase
{
	/// <summary>
	/// 给按钮添加事件
	/// </summary>
	/// <param name="name">按钮名称</param>
	/// <param name="action">事件</param>
	void ButtonAddAction(string name, UnityAction action);
}
