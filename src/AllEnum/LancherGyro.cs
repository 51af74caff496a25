/*
 * Three ordinal slots, First to Third, valued zero to two in order.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum LancherGyro
	{
		First,
		Second,
		Third
	}
}
