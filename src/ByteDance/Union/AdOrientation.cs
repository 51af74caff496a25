/*
 * Ad orientations, with Vertical first as zero, then Horizontal.
 */
namespace ByteDance.Union
{
	public enum AdOrientation
	{
		Vertical,
		Horizontal
	}
}
