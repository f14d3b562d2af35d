/// <summary>
/// Callback delegate that receives one OSCMessage instance and returns nothing.
/// </summary>
public delegate void OSCMessageHandler(OSCMessage OSCM);
