/// <summary>
/// Five-argument callback, the largest arity in the CallBack family.
/// </summary>
public delegate void CallBack<T, X, Y, Z, W>(T arg1, X arg2, Y arg3, Z arg4, W arg5);
