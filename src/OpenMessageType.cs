/// <summary>
/// Message dialog button sets: Sure alone, or SureandCancle with both buttons.
/// </summary>
public enum OpenMessageType
{
	Sure,
	SureandCancle
}
