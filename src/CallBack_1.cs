/// <summary>
/// One-argument callback that shares the CallBack name through its generic arity.
/// </summary>
public delegate void CallBack<T>(T arg);
