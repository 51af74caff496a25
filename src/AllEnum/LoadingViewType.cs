/*
 * Three loading view kinds: LVT_H, then LVT_V, then LVT_Splahk, from zero.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum LoadingViewType
	{
		LVT_H,
		LVT_V,
		LVT_Splahk
	}
}
