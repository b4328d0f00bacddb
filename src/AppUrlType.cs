/// <summary>
/// Predefined kind of app url.
/// </summary>
public enum AppUrlType
{
    /// <summary>
    /// Explicit values keep stored or serialized numbers stable if members are reordered.
    /// </summary>
    PlatformDefault = 0,
    Http = 1,
    AppLink = 2,
}
