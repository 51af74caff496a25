/// <summary>
/// Lists three ad kinds, Insert, Reward and FullScreen, valued zero to two.
/// </summary>
public enum AdType
{
	Insert,
	Reward,
	FullScreen
}
