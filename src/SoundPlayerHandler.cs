/// <summary>
/// Callback delegate receiving one SoundPlayer instance and returning nothing.
/// </summary>
public delegate void SoundPlayerHandler(SoundPlayer player);
