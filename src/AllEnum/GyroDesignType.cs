/*
 * Same positions as GyroComType, but Null comes first and shifts Up to one.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum GyroDesignType
	{
		Null,
		Up,
		Center,
		Down
	}
}
