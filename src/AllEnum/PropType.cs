/*
 * Prop categories with Null as zero, followed by skin, design and glue.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum PropType
	{
		Null,
		Skin,
		Design,
		Glue
	}
}
