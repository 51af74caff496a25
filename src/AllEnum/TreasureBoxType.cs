/*
 * Box tiers from Common to Legend, with Null as the zero value.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum TreasureBoxType
	{
		Null,
		Common,
		Rare,
		Epic,
		Legend
	}
}
