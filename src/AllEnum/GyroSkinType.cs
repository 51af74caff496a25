/*
 * Skin positions Up, Center and Down, numbered zero to two like GyroComType.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum GyroSkinType
	{
		Up,
		Center,
		Down
	}
}
