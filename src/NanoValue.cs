/// <summary>
/// Callback delegate receiving a single float value and returning nothing.
/// </summary>
public delegate void NanoValue(float value);
