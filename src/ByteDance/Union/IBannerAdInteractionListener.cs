/*
 * Callbacks for banner clicks and shows, each passing an integer type code.
 */
namespace ByteDance.Union
{
	public interface IBannerAdInteractionListener
	{
		void OnAdClicked(int type);

		void OnAdShow(int type);
	}
}
