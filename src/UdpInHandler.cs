/// <summary>
/// Callback delegate taking one incoming string message and returning nothing.
/// </summary>
public delegate void UdpInHandler(string message);
