/*
 * Reports leaderboard scores and achievement progress, and keeps the death, fall and per-game coin
 * counters in GameSave up to date. Menu, share and skin-unlock events arrive through the static
 * hooks of MassGameCustomActions, while death, fall and restart events arrive from the GameCube
 * stored by AddGameCubeListeners. Listeners are attached in OnEnable and detached in OnDisable.
 * The death and restart handlers only update GameSave counters, and StartSummaryMenu later reads
 * those counters back and turns them into progress percentages. A run's counters therefore have to
 * be updated before the summary menu event fires for that run to count.
 */
using UnityEngine;

namespace CubeTube {
    public class MassGameAchievements : SolvaVo.Collections.Singleton<MassGameAchievements> {

        //
        // Score board and achievements

        public const string LEADERBOARD_BEST_SCORE = "Best Score";

        /// <summary>
        /// Each ACHIEVEMENT_ name is paired with an ACHIEVEMENT_GOAL_ value. Threshold achievements
        /// compare a value against the goal, and counter achievements report 100 * count / goal as
        /// a percentage.
        /// </summary>
        public const string ACHIEVEMENT_SPRINTER = "Sprinter";
        public const int ACHIEVEMENT_GOAL_SPRINTER = 10;
        public const string ACHIEVEMENT_MIDDLE_DISTANCE_RUNNER = "Middle Distance Runner";
        public const int ACHIEVEMENT_GOAL_MIDDLE_DISTANCE_RUNNER = 25;
        public const string ACHIEVEMENT_MARATHONER = "Marathoner";
        public const int ACHIEVEMENT_GOAL_MARATHONER = 50;
        public const string ACHIEVEMENT_OBLIVION = "Oblivion";
        public const int ACHIEVEMENT_GOAL_OBLIVION = 1000; // 1000 Deaths for fall

        public const string ACHIEVEMENT_SHARE_SCORE = "Share Score";
        public const int ACHIEVEMENT_GOAL_SHARE_SCORE = 1;

        public const string ACHIEVEMENT_UNLOCK_KUBES = "Unlock Kubes";
        public const int ACHIEVEMENT_GOAL_UNLOCK_KUBES = 5;

        public const string ACHIEVEMENT_BEAT_SCORE = "Beat Score";
        public const int ACHIEVEMENT_GOAL_BEAT_SCORE = 5;

        public const string ACHIEVEMENT_COLLECT_GEMS_IN_ONE_GAME = "Collect Gems In One Game";
        public const int ACHIEVEMENT_GOAL_COLLECT_GEMS_IN_ONE_GAME = 10;
        public const string ACHIEVEMENT_COLLECT_GEMS = "Collect Gems";
        public const int ACHIEVEMENT_GOAL_COLLECT_GEMS = 1000;

        /// <summary>
        /// Cube whose death, fall and restart events are observed. It is null until
        /// AddGameCubeListeners runs, and while it is null AddListeners subscribes nothing on it.
        /// </summary>
        private GameCube gameCube_;

        //
        // Functions

        public static void Initialization() {

            // Reading Instance is the point of this call; DoNothing only gives the reference a
            // use.
            MassGameAchievements lInstance = MassGameAchievements.Instance;
            lInstance.DoNothing();
        }

        private void DoNothing () {
        }

        private void Awake () {
            Initialize();
        }

        private void Initialize () {
        }

        void OnEnable () {

            OnEnableActions();
        }

        void OnDisable () {

            OnDisableActions();
        }

        private void AddListeners () {
            MassGameCustomActions.AddStartSummaryMenuListener(StartSummaryMenu);
            MassGameCustomActions.AddShareListener(EventShare);
            MassGameCustomActions.AddSkinsUnlockedListener(EventSkinsUnlocked);
            // Re-uses the stored cube, so after a disable/enable cycle the cube given earlier is
            // subscribed again.
            _AddGameCubeListeners(gameCube_);
        }

        public static void AddGameCubeListeners (GameCube _gameCube) {

            Instance._AddGameCubeListeners(_gameCube);
        }

        private void _AddGameCubeListeners (GameCube _gameCube) {

            // The field is replaced before subscribing, so RemoveListeners later unsubscribes only
            // from the cube stored last.
            gameCube_ = _gameCube;

            if (gameCube_ != null) {

                gameCube_.AddDieListener(EventDie);
                gameCube_.AddDieFallListener(EventDieFall);
                gameCube_.AddRestartListener(EventRestart);
            }
        }

        private void RemoveListeners () {
            MassGameCustomActions.RemoveStartSummaryMenuListener(StartSummaryMenu);
            MassGameCustomActions.RemoveShareListener(EventShare);
            MassGameCustomActions.RemoveSkinsUnlockedListener(EventSkinsUnlocked);
            if (gameCube_ != null) {
                gameCube_.RemoveDieListener(EventDie);
                gameCube_.RemoveDieFallListener(EventDieFall);
                gameCube_.RemoveRestartListener(EventRestart);
            }
        }

        /// <summary>
        /// This function is called when this object becomes enabled and active
        /// </summary>
        private void OnEnableActions () {
            AddListeners();
        }

        /// <summary>
        /// This function is called when this object becomes disabled and inactive
        /// </summary>
        private void OnDisableActions () {
            RemoveListeners();
        }

        /// <summary>
        /// Called with the final score of a run. The score tiers are checked independently: a score
        /// of 30 reports Sprinter and Middle Distance Runner at 100, but not Marathoner.
        /// </summary>
        private void StartSummaryMenu (int _score, bool _canShowAds) {
            // Report Score
            if (_score > 0) {
                MassPack.GameCenterReportLeaderboardScore(LEADERBOARD_BEST_SCORE, _score);
            }

            // Report Achievements
            if (_score >= ACHIEVEMENT_GOAL_SPRINTER) {
                MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_SPRINTER, 100);
            }
            if (_score >= ACHIEVEMENT_GOAL_MIDDLE_DISTANCE_RUNNER) {
                MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_MIDDLE_DISTANCE_RUNNER, 100);
            }
            if (_score >= ACHIEVEMENT_GOAL_MARATHONER) {
                MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_MARATHONER, 100);
            }

            // Oblivion
            int lDieFall = GameSave.GetDieFall();
            // Float division gives partial progress: 250 falls report 100 * 250 / 1000 = 25.
            // Counts past the goal give values above 100, e.g. 1500 falls give 150.
            MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_OBLIVION,
                (100f * lDieFall) / ACHIEVEMENT_GOAL_OBLIVION);

            // With 3 beaten scores this reports 100 * 3 / 5 = 60.
            int lScoreBeat = GameSave.GetScoreBeat();
            MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_BEAT_SCORE,
                (100f * lScoreBeat) / ACHIEVEMENT_GOAL_BEAT_SCORE);

            // Depends on EventRestart having reset the per-game coin count when this run started.
            if (GameSave.GetLastGameCoins() >= ACHIEVEMENT_GOAL_COLLECT_GEMS_IN_ONE_GAME) {
                MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_COLLECT_GEMS_IN_ONE_GAME, 100);
            }

            // Lifetime coin total, e.g. 400 collected reports 40.
            int lCoinsCollected = GameSave.GetCoinsCollected();
            MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_COLLECT_GEMS,
                (100f * lCoinsCollected) / ACHIEVEMENT_GOAL_COLLECT_GEMS);
        }

        private void EventShare () {
            MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_SHARE_SCORE, 100);
        }

        private void EventDie () {
            GameSave.AddDieCrash();
        }

        private void EventDieFall () {
            GameSave.AddDieFall();
        }

        /// <summary>
        /// Clears the per-game coin count so that the one-game gem achievement measures only the
        /// current run.
        /// </summary>
        private void EventRestart () {
            GameSave.ResetLastGameCoins();
        }

        /// <summary>
        /// With 2 as the argument, 100 * 2 / 5 reports 40.
        /// </summary>
        private void EventSkinsUnlocked (int _skinsUnlocked) {
            MassPack.GameCenterReportAchievementProgress(ACHIEVEMENT_UNLOCK_KUBES,
                (100f * _skinsUnlocked) / ACHIEVEMENT_GOAL_UNLOCK_KUBES);
        }
    }
}
