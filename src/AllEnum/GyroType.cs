/*
 * Marks a gyro as player or enemy, with Null as the zero default.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum GyroType
	{
		Null,
		Player,
		Enemy
	}
}
