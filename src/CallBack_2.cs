/// <summary>
/// Two-argument callback in which T and X are independent type parameters.
/// </summary>
public delegate void CallBack<T, X>(T arg1, X arg2);
