/*
 * Chooses among Unity's Resources, persistent data and streaming assets locations.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum PathType
	{
		Resources,
		PersistentData,
		StreamingAssets
	}
}
