/// <summary>
/// Transition triggers, with NullTransition as zero, then SawPlayer and LostPlayer.
/// </summary>
public enum Transition
{
	NullTransition,
	SawPlayer,
	LostPlayer
}
