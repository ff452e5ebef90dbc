using UnityEngine;

using CubeTube;

/// <summary>
/// The race: the cube with the terrain it runs on and the camera that follows it, which MenuFlow
/// switches between the menu and a run.
/// </summary>
public class GameRace : MonoBehaviour
{
    public GameCube gameCube_;
    public GameTerrain gameTerrain_;
    public GameCamera gameCamera_;

    /// <summary>
    /// The cube standing on the terrain, seen by the menu camera. The terrain builds itself for the
    /// scene's first menu; after a run it is built anew with _newTerrain.
    /// </summary>
    public void StartMenu(bool _newTerrain)
    {
        if (_newTerrain)
        {
            gameTerrain_.StartMenu();
        }
        gameCube_.StartMenu();
        gameCamera_.RestartMenuCamera();
    }

    /// <summary>
    /// The intro, then the run.
    /// </summary>
    public void StartGame()
    {
        gameCamera_.RestartCamera();
        gameCube_.RestartGame();
    }
}
