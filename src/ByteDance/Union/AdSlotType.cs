/*
 * Eight ad slot kinds, from Banner at zero to DrawFeed at seven.
 */
namespace ByteDance.Union
{
	public enum AdSlotType
	{
		Banner,
		InteractionAd,
		Splash,
		CachedSplash,
		Feed,
		RewardVideo,
		FullScreenVideo,
		DrawFeed
	}
}
