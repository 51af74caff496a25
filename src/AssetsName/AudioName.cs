/*
 * Gathers audio asset names as compile-time string constants, so callers share one spelling per
 * clip. Most are folder-qualified paths under Audio/Clip, with the UI sounds one folder deeper,
 * while the background music names are bare.
 */
using UnityEngine.Events;

namespace AssetsName
{
    public static class AudioName
	{
		public const string GYRO_DEAD_CLIP = "Audio/Clip/after_deadFX";

		/// <summary>
		/// Four metal collision variants, numbered 01 to 04 in their paths.
		/// </summary>
		public const string GYRO_COLLIDE_CLIP_1 = "Audio/Clip/collide_metal_random01";

		public const string GYRO_COLLIDE_CLIP_2 = "Audio/Clip/collide_metal_random02";

		public const string GYRO_COLLIDE_CLIP_3 = "Audio/Clip/collide_metal_random03";

		public const string GYRO_COLLIDE_CLIP_4 = "Audio/Clip/collide_metal_random04";

		public const string GYRO_COLLIDE_ADD_CLIP = "Audio/Clip/collide_other_add";

		/// <summary>
		/// Cutting sounds come in three numbered variants per material: metal, rock and wood.
		/// </summary>
		public const string CUT_METAL_CLIP_1 = "Audio/Clip/cut_metal01";
		public const string CUT_METAL_CLIP_2 = "Audio/Clip/cut_metal02";
		public const string CUT_METAL_CLIP_3 = "Audio/Clip/cut_metal03";
		public const string CUT_ROCK_CLIP_1 = "Audio/Clip/cut_rock01";
		public const string CUT_ROCK_CLIP_2 = "Audio/Clip/cut_rock02";
		public const string CUT_ROCK_CLIP_3 = "Audio/Clip/cut_rock03";
		public const string CUT_WOOD_CLIP_1 = "Audio/Clip/cut_wood01";
		public const string CUT_WOOD_CLIP_2 = "Audio/Clip/cut_wood02";
		public const string CUT_WOOD_CLIP_3 = "Audio/Clip/cut_wood03";

		public const string GYRO_RUNING_CLIP = "Audio/Clip/runing";

		public const string INTO_MAKING_CLIP = "Audio/Clip/UI/into_making";

		public const string UI_SCROLL_CLIP = "Audio/Clip/UI/scroll";

		public const string UI_SELECT_CLIP = "Audio/Clip/UI/select_03";

		public const string UI_SWITCH_CLIP = "Audio/Clip/UI/switch";

		/// <summary>
		/// Background music entries carry no folder prefix, unlike every other constant here.
		/// </summary>
		public const string MAKING_BGM = "makingBgm02";

		public const string BATTLESCENE_BGM = "battle";

		public const string MAINSCENE_BGM = "MainSceneBGM";
	}
}
