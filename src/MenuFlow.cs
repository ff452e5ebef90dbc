using UnityEngine;

using BrataDor.Controls;
using CubeTube;
using SolvaVo.Collections;

/// <summary>
/// The scene's flow: main menu, a tap starts a run, the cube's death shows the summary, and the
/// next tap goes back to the menu.
/// </summary>
public class MenuFlow : Singleton<MenuFlow>
{
    public enum State
    {
        MAIN_MENU,
        GAME,
        SUMMARY
    }

    public GameRace gameRace_;
    public SmartController smartController_;

    private State state_;

    void Start()
    {
        MassPack.Initialization();
        MassGameCustom.Initialization();
        MassGameAchievements.Initialization();
        MassGameAchievements.AddGameCubeListeners(gameRace_.gameCube_);

        StartMainMenu(false);
    }

    void OnEnable()
    {
        smartController_.AddStartMoveListener(EventStartMove);
        gameRace_.gameCube_.AddStartDeadListener(EventStartDead);
    }

    void OnDisable()
    {
        smartController_.RemoveStartMoveListener(EventStartMove);
        gameRace_.gameCube_.RemoveStartDeadListener(EventStartDead);
    }

    public State GetState()
    {
        return state_;
    }

    /// <summary>
    /// The terrain is placed against the game camera.
    /// </summary>
    public Vector3 GetCameraPosition()
    {
        return gameRace_.gameCamera_.transform.position;
    }

    private void StartMainMenu(bool _newTerrain)
    {
        state_ = State.MAIN_MENU;
        gameRace_.StartMenu(_newTerrain);
        MassGameCustomActions.EventStartMainMenu(true);
    }

    private void StartGame()
    {
        state_ = State.GAME;
        MassGameCustomActions.EventStartGame();
        gameRace_.StartGame();
    }

    /// <summary>
    /// The score of a run is its successful turns.
    /// </summary>
    private void StartSummary()
    {
        state_ = State.SUMMARY;
        int score = gameRace_.gameCube_.turnsSuccessful_;
        GameSave.SaveScore(score);
        MassUtils.Log("Summary score: " + score + " best: " + GameSave.GetBestScore());
        MassGameCustomActions.EventStartSummaryMenu(score, true);
    }

    /// <summary>
    /// A tap starts the run from the menu and leaves the summary for the menu; during a run it is
    /// the cube's.
    /// </summary>
    private void EventStartMove(Vector2 _startMove)
    {
        switch (state_)
        {
            case State.MAIN_MENU:
                StartGame();
                break;
            case State.SUMMARY:
                StartMainMenu(true);
                break;
        }
    }

    private void EventStartDead()
    {
        StartSummary();
    }
}
