// Stand-in for the Pangle SDK's ByteDance.Union.BannerAd: the game's copy of IBannerAdListener names the
// type; nothing loads or shows banners.
namespace ByteDance.Union
{
    public sealed class BannerAd
    {
    }
}
