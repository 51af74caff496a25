/// <summary>
/// Three-argument callback with the parameter types T, X and Y.
/// </summary>
public delegate void CallBack<T, X, Y>(T arg1, X arg2, Y arg3);
