/*
 * Reports a banner load result, either an error code and message or the loaded ad.
 */
namespace ByteDance.Union
{
	public interface IBannerAdListener
	{
		void OnError(int code, string message);

		void OnBannerAdLoad(BannerAd ad);
	}
}
