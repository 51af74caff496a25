/*
 * Sprite names for the four rarity grades and for two resource icons, Diamonds and Gold.
 */
using UnityEngine.Events;

namespace AssetsName
{
	public static class SpriteName
	{
		public const string grade_c = "grade_c";

		public const string grade_b = "grade_b";

		public const string grade_a = "grade_a";

		public const string grade_s = "grade_s";

		public const string Diamonds = "Diamonds";

		public const string Gold = "Gold";
	}
}
