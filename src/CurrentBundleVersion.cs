/// <summary>
/// The bundle's identity as set for the build; the release log prints it.
/// </summary>
public static class CurrentBundleVersion
{
    public const string packageName = "com.color.by.number.lowpoly";
    public const float version = 1.0f;          // printed as {0:N1}, e.g. "1.0"
    public const int AndroidVersionCode = 1;
}
