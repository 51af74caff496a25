/*
 * Three cutting audio levels, ordered first to third starting from zero.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum CuttingMatAudioType
	{
		FirstLevel,
		SecondLevel,
		ThirdLevel
	}
}
