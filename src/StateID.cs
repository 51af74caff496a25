/// <summary>
/// State identifiers, with NullStateID as the zero default, then chasing and path following.
/// </summary>
public enum StateID
{
	NullStateID,
	ChasingPlayer,
	FollowingPath
}
