/*
 * Material kinds in lowercase, wood, stone, metal and gem, valued from zero.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum MatType
	{
		wood,
		stone,
		metal,
		gem
	}
}
