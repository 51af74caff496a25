/*
 * Rarity grades rising from C to S, with Null as zero below them.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum RarityType
	{
		Null,
		Grade_C,
		Grade_B,
		Grade_A,
		Grade_S
	}
}
