/*
 * Two cut smoothing speeds; Slow is zero and so the default value.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum CutSmoothSpeed
	{
		Slow,
		Quick
	}
}
