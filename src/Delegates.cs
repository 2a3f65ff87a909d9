// shared delegate types

public delegate void QTEEndHandler(QTEResult result);

/// <summary>
/// params lets callers pass any number of arguments, boxed into an object array.
/// </summary>
public delegate void BELRENEXAction(params object[] param);
