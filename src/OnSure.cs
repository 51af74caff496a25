/// <summary>
/// Parameterless handler signature for a confirm action, paired with OnCancel.
/// </summary>
public delegate void OnSure();
