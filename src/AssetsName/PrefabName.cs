/*
 * Skin model prefab names lv1 to lv4, matching the constants numbered one to four.
 */
using UnityEngine.Events;

namespace AssetsName
{
	public static class PrefabName
	{
		public const string skinModel_1 = "lv1";

		public const string skinModel_2 = "lv2";

		public const string skinModel_3 = "lv3";

		public const string skinModel_4 = "lv4";
	}
}
