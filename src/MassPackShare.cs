using UnityEngine;

/// <summary>
/// Keeps the last screenshot of the game camera in memory, for sharing a score.
/// </summary>
public static class MassPackShare
{
    private static Texture2D screenshot_;

    public static void SaveScreenshotToRam(Camera _camera)
    {
        screenshot_ = new Texture2D(Screen.width, Screen.height);
    }

    public static void ResetScreenshot()
    {
        screenshot_ = null;
    }
}
