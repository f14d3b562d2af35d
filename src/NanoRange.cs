/// <summary>
/// Callback delegate receiving a min and max float pair, returning nothing.
/// </summary>
public delegate void NanoRange(float min, float max);
