using UnityEngine;

/// <summary>
/// The main menu's skin showcase: where the menu skin stands, which the intro camera blends from.
/// </summary>
public class MainMenu
{
    public static Vector3 startSkinPosition_;

    /// <summary>
    /// A skin shown in the menu, by its index in GameCubeSkinConfig.skins.
    /// </summary>
    public class MenuCubeSkin
    {
        public int skinId_;
    }
}
