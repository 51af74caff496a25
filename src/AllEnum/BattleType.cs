/*
 * Battle modes are single or multiplayer, with Null as the zero default.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum BattleType
	{
		Null,
		SingleBattle,
		MultiplayerBattle
	}
}
