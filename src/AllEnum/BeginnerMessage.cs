/*
 * Tip identifiers for the main, battle and generate scenes, starting at zero.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum BeginnerMessage
	{
		MianSceneTip,
		BattleSceneTip,
		GenerateSceneTip
	}
}
