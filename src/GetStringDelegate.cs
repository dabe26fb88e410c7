/// <summary>
/// Callback type that takes no arguments and returns a string.
/// </summary>
public delegate string GetStringDelegate();
