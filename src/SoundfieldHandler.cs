/// <summary>
/// Callback delegate receiving one Soundfield instance and returning nothing.
/// </summary>
public delegate void SoundfieldHandler(Soundfield soundfield);
