/*
 * Component positions Up, Center and Down, with no empty value among them.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum GyroComType
	{
		Up,
		Center,
		Down
	}
}
