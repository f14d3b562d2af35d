/// <summary>
/// Callback delegate receiving one Sound instance and returning nothing.
/// </summary>
public delegate void SoundHandler(Sound sound);
