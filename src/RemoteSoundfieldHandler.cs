/// <summary>
/// Callback delegate receiving one RemoteSoundfield instance and returning nothing.
/// </summary>
public delegate void RemoteSoundfieldHandler(RemoteSoundfield soundfield);
