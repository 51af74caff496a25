/*
 * Battle phases, with Null as zero, so a defaulted field reads Null.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum BattleState
	{
		Null,
		StartBattle,
		PauseBattle,
		Battling,
		EndBattle
	}
}
