/// <summary>
/// Texture quality levels as stored in the TextureQualityLevel pref: 0 low (".sd" bundles), 3 high
/// (".fhd"); anything else takes the ".uhd" bundles.
/// </summary>
public static class GameQualitySettings
{
    public enum GraphicsQualityLevel
    {
        LOW = 0,
        HIGH = 3
    }
}
