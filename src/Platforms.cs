/// <summary>
/// Identifies the platform the build runs on: editor, Android or iOS.
/// </summary>
public enum Platforms
{
    EDITOR = 0,
    ANDROID = 1,
    IOS = 2,
}
