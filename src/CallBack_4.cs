/// <summary>
/// Four-argument callback with the parameter types T, X, Y and Z.
/// </summary>
public delegate void CallBack<T, X, Y, Z>(T arg1, X arg2, Y arg3, Z arg4);
