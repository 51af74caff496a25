/// <summary>
/// Parameterless callback delegate; the generic overloads take one to five arguments.
/// </summary>
public delegate void CallBack();
