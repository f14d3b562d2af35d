/// <summary>
/// Callback delegate receiving a single on/off boolean and returning nothing.
/// </summary>
public delegate void NanoSwitch(bool onOff);
