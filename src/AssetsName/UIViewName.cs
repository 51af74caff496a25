/*
 * Holds the names of the UI screens as string constants, so each screen is referenced through one
 * shared literal. Several constant names differ from the strings they hold, so code that matches
 * on the string has to use the stored value, not the identifier.
 */
using UnityEngine.Events;

namespace AssetsName
{
	public static class UIViewName
	{
		public const string UI_MAIN_VIEW = "MainView";

		public const string UI_SIGNIN_VIEW = "SignInView";

		public const string UI_BOX_AWARD_VIEW = "BoxAwardView";

		public const string UI_BOTTOMBAR_VIEW = "BottomBarView";

		public const string UI_TOPBAR_VIEW = "TopBarView";

		public const string UI_BEGINNER_VIEW = "BeginnerView";

		public const string UI_ASYNLOADING_VIEW = "AsynLoadingView";

		public const string UI_LOGIN_VIEW = "LoginView";

		public const string UI_LANCHER_TIP_VIEW = "LancherTipView";

		/// <summary>
		/// The constant says GYROLIST, but the stored view name is SelectGyroView.
		/// </summary>
		public const string UI_GYROLIST_VIEW = "SelectGyroView";

		public const string UI_READYPLAYVIEW_VIEW = "ReadyPlayView";

		public const string UI_ACCOUNTING_VIEW = "AccountingView";

		public const string UI_BATTLE_VIEW = "BattleView";

		/// <summary>
		/// The constant is named as a battle fix view, but it stores UseGlueView.
		/// </summary>
		public const string UI_BATTLE_FIXGYRO_VIEW = "UseGlueView";

		public const string UI_PREVIEW_PLAYER_AND_ENEMY_VIEW = "PreviewPlayerAndEnemyView";

		public const string UI_VFTIP_VIEW = "VFTipView";

		public const string UI_GENERATE_GYRO_VIEW = "GenerateGyroView";

		public const string UI_SELECT_SKIN_AND_DESIGN_VIEW = "SelectSkinAndDesignView";

		public const string UI_COMPLETE_GYRO_VIEW = "CompleteGyroView";

		public const string UI_COLLECT_GOODSBAR_VIEW = "GoodsBarView";

		public const string UI_COLLECT_GYRO_VIEW = "GyroCollectView";

		public const string UI_COLLECT_SKIN_VIEW = "SkinCollectView";

		public const string UI_COLLECT_DESIGN_VIEW = "DesignCollectView";

		/// <summary>
		/// The prop collection screen is stored as GlueCollectView.
		/// </summary>
		public const string UI_COLLECT_PROP_VIEW = "GlueCollectView";

		public const string UI_SHOP_VIEW = "ShopView";

		/// <summary>
		/// This value alone begins with a lowercase letter.
		/// </summary>
		public const string UI_ILLUSTRATED_VIEW = "illustratedView";

		public const string UI_GYROINFO_VIEW = "GyroInfoView";

		public const string UI_DIALOG_INFO_VIEW = "DialogInfoView";
	}
}
