/// <summary>
/// Callbacks that receive a yes/no choice as isOk; the second also passes an untyped parameter.
/// </summary>
public delegate void MsgSelectHandler(bool isOk);
public delegate void MsgSelectHandlerWithParameter(bool isOk, object parameter);
