using UnityEngine.Events;

/// <summary>
/// Gyro generation view. Size and drag sliders are refreshed with both a numeric value and a
/// display string, so the caller formats the label text.
/// </summary>
public interface IGenerateGyroView : IViewBase
{
	/// <summary>
	/// 界面按钮调用
	/// </summary>
	void ButtonAddAction(string name, UnityAction action);

	/// <summary>
	/// 注册Togle按钮事件
	/// </summary>
	void ToggleAddAction(string name, UnityAction<bool> action);

	/// <summary>
	/// 滑动条注册
	/// </summary>
	void SliderAddAction(string name, UnityAction<float> action);

	/// <summary>
	/// 刷新尺寸滑动条
	/// </summary>
	void SetSizeSlider(float sliderValue, string sliderText);

	/// <summary>
	/// 刷新拖尾滑动条
	/// </summary>
	void SetDragSlider(float sliderValue, string sliderText);

	/// <summary>
	/// 切换划痕槽
	/// </summary>
	void SwitchCutIcon(int cutId);

	/// <summary>
	/// 展示确认按钮
	/// </summary>
	void ActiveConfirmBtn();

	/// <summary>
	/// 关闭界面
	/// </summary>
	void CloseView();
}
