/*
 * UI_DefaultLayer is zero, and the other layers are spaced by ten from UI_Background.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum UILayerType
	{
		UI_DefaultLayer,
		UI_Background = 10,
		UI_Normal = 20,
		UI_OverView = 30,
		UI_GuideView = 40,
		UI_ToastView = 50
	}
}
