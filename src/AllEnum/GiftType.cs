/*
 * Gift categories with Null as zero, followed by skin, design, gold and tool.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum GiftType
	{
		Null,
		Skin,
		Design,
		Gold,
		Tool
	}
}
