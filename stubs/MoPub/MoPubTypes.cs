// Stand-in for the MoPub ads SDK: the banner size and position enums, numbered as the SDK numbers
// them, since MoPubBinding hands their integer values to the plug-in.
public enum MoPubBannerType
{
    Size320x50,
    Size300x250,
    Size728x90,
    Size160x600
}

public enum MoPubAdPosition
{
    TopLeft,
    TopCenter,
    TopRight,
    Centered,
    BottomLeft,
    BottomCenter,
    BottomRight
}
