/*
 * Top-level game states; Normal is zero, so defaulted fields read Normal.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum GameStates
	{
		Normal,
		GenerageGyro,
		Battle
	}
}
