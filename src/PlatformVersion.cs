/// <summary>
/// The platform builds the game is made for; PlatformVersionManager picks one.
/// </summary>
public class PlatformVersion
{
    public enum VERSION
    {
        ANDROID_VERSION,
        IOS_VERSION,
    }
}
