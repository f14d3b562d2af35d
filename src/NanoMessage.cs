/// <summary>
/// Callback delegate that receives one string message and returns nothing.
/// </summary>
public delegate void NanoMessage(string message);
