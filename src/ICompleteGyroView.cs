using UnityEngine.Events;

/// <summary>
/// SaveGyroName receives no value, so the name must come from the implementer.
/// </summary>
public interface ICompleteGyroView : IViewBase
{
	/// <summary>
	/// 注册按钮事件
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);

	/// <summary>
	/// 保存陀螺名称
	/// </summary>
	void SaveGyroName();
}
