/// <summary>
/// Parameterless handler signature for a cancel action.
/// </summary>
public delegate void OnCancel();
