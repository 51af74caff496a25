/*
 * Camera stack roles, where Base is zero and Overlay is one.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum StackCameraType
	{
		Base,
		Overlay
	}
}
