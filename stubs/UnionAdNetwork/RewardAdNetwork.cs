// Stand-in for the ByteDance Pangle (穿山甲) reward-video ad network. The real service is outside and
// is not reached: every load answers "no ad", so no reward is ever granted. Only a test may switch
// DeliverRewards on; then a load succeeds and showing the ad plays it through and rewards the viewer.
using UnityEngine;

namespace ByteDance.Union
{
    public static class RewardAdNetwork
    {
        /// <summary>
        /// Test switch: when true, loads succeed and shown ads reward. Off again after Engine.Reset.
        /// </summary>
        public static bool DeliverRewards;

        static RewardAdNetwork()
        {
            Engine.Resetting += () => DeliverRewards = false;
        }

        /// <summary>
        /// Requests a reward video for the ad slot codeId; answers at once through listener.
        /// </summary>
        public static void LoadRewardVideoAd(string codeId, IRewardVideoAdListener listener)
        {
            if (!DeliverRewards)
            {
                // Pangle's error 20001: no ad to fill the request.
                listener.OnError(20001, "no ad for slot " + codeId);
                return;
            }
            listener.OnRewardVideoAdLoad(new RewardVideoAd());
        }
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);

        void OnRewardVideoAdLoad(RewardVideoAd ad);
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();

        void OnRewardVerify(bool rewardVerify);

        void OnAdClose();
    }

    /// <summary>
    /// A loaded reward video. Showing it plays it to the end: shown, rewarded, closed. It plays once.
    /// </summary>
    public sealed class RewardVideoAd
    {
        private IRewardAdInteractionListener listener;
        private bool shown;

        internal RewardVideoAd()
        {
        }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            this.listener = listener;
        }

        public void ShowRewardVideoAd()
        {
            if (shown) return;
            shown = true;
            listener?.OnAdShow();
            listener?.OnRewardVerify(true);
            listener?.OnAdClose();
        }
    }
}
