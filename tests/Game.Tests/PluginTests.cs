/*
 * Presses the plug-in test screen's buttons and calls MassPack directly, then checks the log lines
 * that MassPackTest writes and the state held by GooglePlayPlugin, MassPackPlugin, Handheld and
 * the current activity. Those shared instances keep their state from test to test. For that reason
 * several tests compare against a count taken first, use unique values, or look only at the last
 * entries. Each test gets a fresh screen from the constructor, and Dispose removes its log
 * handler. Most answers arrive within a frame or two; the web view tests wait in real time through
 * RunUntil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using com.solvavo.unityandroidgoogleplayplugin;
using com.solvavo.unityandroidmasspackplugin;
using com.unity3d.player;
using CubeTube;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The plug-in screen's buttons, through MassPackTest and MassWebViewExample as the
    /// host builds them, against the device stand-in (which, like a device, keeps its state).</summary>
    public class PluginTests : SceneTest, IDisposable
    {
        /// <summary>
        /// Log texts from this test alone, since xUnit creates a new PluginTests for every test.
        /// </summary>
        private readonly List<string> log_ = new List<string>();
        private readonly MassPackTest test_;
        /// <summary>
        /// Shared instances whose recorded state is never cleared here.
        /// </summary>
        private readonly GooglePlayPlugin googlePlay_ = GooglePlayPlugin.instance();
        private readonly MassPackPlugin device_ = MassPackPlugin.instance();

        public PluginTests()
        {
            Application.logMessageReceived += Log;
            // The object is inactive while the component is added, so Unity holds back the
            // component's Awake and OnEnable until IcloudFileText is set and the object is
            // activated.
            GameObject screen = new GameObject("MassPackTest");
            screen.SetActive(false);
            test_ = screen.AddComponent<MassPackTest>();
            test_.IcloudFileText = new GameObject("Text", typeof(Text)).GetComponent<Text>();
            screen.SetActive(true);
        }

        /// <summary>
        /// Log is a method group, so the delegate removed here equals the one added in the
        /// constructor.
        /// </summary>
        public void Dispose() { Application.logMessageReceived -= Log; }

        private void Log(string condition, string stackTrace, LogType type) { log_.Add(condition); }

        /// <summary>
        /// Substring match, for lines whose full text the test does not fix.
        /// </summary>
        private bool Logged(string text) { return log_.Any(l => l.Contains(text)); }

        /// <summary>Frames at a real pace until the condition holds, for answers over the network.</summary>
        private static void RunUntil(Func<bool> done)
        {
            // Runs at most 500 frames, each followed by a 10 ms sleep, so about five seconds of
            // wall time. It returns without asserting, and the caller checks the outcome.
            for (int i = 0; i < 500 && !done(); i++)
            {
                RunFrames(1);
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void GameCenterInitializeSignsInWithAnIdAndAName()
        {
            test_.GameCenterInitialize();
            RunFrames(2);

            // The success line carries the player id and name that GooglePlayPlugin holds.
            Assert.Contains("MassPackTest EventMassPackGameCenterInitializeSuccess _id: " + googlePlay_.playerId + " _name: " + googlePlay_.playerName, log_);
            Assert.True(MassPack.IsGameCenterAuthenticated());
        }

        [Fact]
        public void ShowLeaderboardsAndAchievementsSucceedAndOpenThePluginUIs()
        {
            // The count is taken first, so only the UIs opened by this test are compared.
            int shown = googlePlay_.shownUIs.Count;
            test_.GameCenterShowLeaderboards();
            RunFrames(2);
            test_.GameCenterShowAchievements();
            RunFrames(2);

            Assert.True(Logged("EventMassPackGameCenterShowLeaderboardSuccess"));
            Assert.True(Logged("EventMassPackGameCenterShowAchievementsSuccess"));
            Assert.Equal(new[] { "leaderboards", "achievements" }, googlePlay_.shownUIs.Skip(shown));
        }

        [Fact]
        public void ReportScoreReachesThePluginSubmitUnderItsPlatformId()
        {
            test_.GameCenterInitialize();
            RunFrames(2);
            // The current tick count gives a score that no earlier test can have left in scores.
            long score = DateTime.Now.Ticks;
            string reported = null;
            MassPack.GameCenterReportLeaderboardScore("Best Score", score, (id, s) => reported = id);
            RunFrames(2);

            // The callback receives the platform id, and the score is stored under that id rather
            // than under the name.
            Assert.Equal("CgkI_leaderboard_best_score", reported);
            Assert.Equal(score, googlePlay_.scores["CgkI_leaderboard_best_score"]);
        }

        [Fact]
        public void AnAchievementWithNoPlatformIdEndsInError15()
        {
            int error = 0;
            // The error callback receives code 15, and nothing is stored under the achievement's
            // name.
            MassPack.GameCenterReportAchievementProgress("Ring a Bell", 20f, null, (id, code) => error = code);
            RunFrames(2);

            Assert.Equal(15, error);
            Assert.False(googlePlay_.achievements.ContainsKey("Ring a Bell"));
        }

        [Fact]
        public void ReportsAnsweredTogetherEachCallTheirOwnCallback()
        {
            test_.GameCenterInitialize();
            RunFrames(2);
            List<string> answers = new List<string>();
            // Both requests are made before any frame runs. Each answer reaches its own callback,
            // in the order the calls were made.
            MassPack.GameCenterReportAchievementProgress("Sprinter", 50.0, (id, p) => answers.Add(id + " " + p), null);
            MassPack.GameCenterReportLeaderboardScore("Best Score", 5, (id, s) => answers.Add(id + " " + s), null);
            RunFrames(2);

            Assert.Equal(new[] { "CgkI_achievement_sprinter 50", "CgkI_leaderboard_best_score 5" }, answers);
        }

        [Fact]
        public void ScoreReportedBeforeSignInEndsInError10()
        {
            // Signs the player out. The error callback runs with code 10 at once, with no frame
            // run.
            googlePlay_.signedIn = false;
            int error = 0;
            MassPack.GameCenterReportLeaderboardScore("Best Score", 7, null, code => error = code);

            Assert.Equal(10, error);
        }

        [Fact]
        public void CloudFileWrittenIsReadBack()
        {
            // A new Guid each time, so the text read back cannot come from an earlier write.
            test_.IcloudFileText.text = "cloud " + Guid.NewGuid();
            test_.IcloudEnable();
            test_.IcloudWriteFile();
            RunFrames(2);
            // The read starts only after the write's frames have run.
            test_.IcloudReadFile();
            RunFrames(2);

            Assert.Contains("MassPackTest EventMassPackIcloudWriteFileSuccess _name: icloud_text.txt", log_);
            Assert.Contains("MassPackTest EventMassPackIcloudReadFileSuccess _name: icloud_text.txt _text: " + test_.IcloudFileText.text, log_);
        }

        [Fact]
        public void CloudReadOfAFileNeverWrittenFails()
        {
            test_.IcloudEnable();
            MassPack.IcloudReadFile("never_written.txt");
            RunFrames(2);

            Assert.Contains("MassPackTest EventMassPackIcloudReadFileError _name: never_written.txt _errorCode: " + GooglePlayPlugin.CLOUD_ERROR_NO_FILE, log_);
        }

        [Fact]
        public void NotificationsReachTheDevice()
        {
            test_.RegisterForNotifications();
            RunFrames(2);
            // The push id logged is the token the device holds.
            test_.GetPushNotificationId();
            test_.SendLocalNotificationWithId(7);
            RunFrames(1);

            Assert.Contains("MassPackTest GetPushNotificationId: " + device_.pushToken, log_);
            Assert.StartsWith("000000000000:", device_.pushToken);
            // Single fails if id 7 was scheduled more than once.
            MassPackPlugin.Notification scheduled = device_.scheduled.Single(n => n.id == 7);
            Assert.Equal("Test id: 7 Local Notification in 10 seconds", scheduled.message);
            Assert.Equal("death", scheduled.sound);

            // Cancelling removes the notification at once, with no frame run.
            test_.CancelLocalNotificationWithId(7);
            Assert.DoesNotContain(device_.scheduled, n => n.id == 7);
        }

        [Fact]
        public void CrashlyticsCrashReachesThePlugin()
        {
            // Counted first, because crash reports from earlier tests remain.
            int reports = device_.crashReports;
            test_.CrashlyticsCrash();

            Assert.True(device_.crashReportingStarted);
            Assert.Equal(reports + 1, device_.crashReports);
        }

        [Fact]
        public void MoviesPlayTheMovieNamed()
        {
            test_.StartMovie("intro.mp4");
            test_.StartMovieTapToSkip("outro.mp4");

            // playedMovies keeps every movie ever played, so only the last two are checked.
            // StartMovie plays with Hidden controls, and StartMovieTapToSkip with CancelOnInput.
            Assert.Equal(new[] { "intro.mp4 (Hidden)", "outro.mp4 (CancelOnInput)" }, Handheld.playedMovies.Skip(Handheld.playedMovies.Count - 2));
        }

        [Fact]
        public void WebViewPreloadsThePageAndShowsItUntilTheBackButton()
        {
            // The preload's result is logged only when the page answers, so RunUntil waits in real
            // time for that line.
            GameServers.Start();
            MassWebViewExample example = test_.gameObject.AddComponent<MassWebViewExample>();
            example.PreloadWebView();
            RunUntil(() => Logged("PreloadWebView"));
            example.ShowWebView();
            // Escape acts as the back button and ends the shown web view, which produces the end
            // line.
            Input.PressKey(KeyCode.Escape);
            RunFrames(1);

            Assert.Contains("PreloadWebView success: https://webview.example/ad", log_);
            Assert.Contains("ShowWebView start", log_);
            Assert.Contains("ShowWebView end", log_);
        }

        [Fact]
        public void WebViewPreloadOfAMissingPageFails()
        {
            GameServers.Start();
            bool failed = false;
            // The fourth argument is the error callback, and a missing page calls it.
            MassWebView.PreloadWebView("https://webview.example/missing", new WWWForm(), null, () => failed = true);
            RunUntil(() => failed);

            Assert.True(failed);
        }

        [Fact]
        public void BackButtonReachesEachMassPackListenerOnce()
        {
            int pressed = 0;
            Action listener = () => pressed++;
            MassPack.Instance.AddBackButtonPressedListener(listener);
            // The same listener is added twice, yet one press calls it only once.
            MassPack.Instance.AddBackButtonPressedListener(listener);
            Input.PressKey(KeyCode.Escape);
            RunFrames(2);

            Assert.Equal(1, pressed);
        }

        [Fact]
        public void NativeDialogAnswersThroughNativeAlertDialogOk()
        {
            bool ok = false;
            // The dialog is answered with OK after one frame, and the device records it as the
            // title and text.
            MassPack.Instance.showNativeAlertDialog("Title", "Text", "OK", () => ok = true, "Cancel", null);
            RunFrames(1);

            Assert.True(ok);
            Assert.Equal("Title: Text", device_.dialogs.Last());
        }

        [Fact]
        public void RateUsOpensTheStorePageOnTheActivity()
        {
            // Starts a view intent with the game's store page on the current activity, with no
            // frame run.
            MassGameCustom.ShowRateUs();

            android.content.Intent intent = UnityPlayer.currentActivity.startedIntents.Last();
            Assert.Equal("android.intent.action.VIEW", intent.action);
            Assert.Equal("market://details?id=com.cubetube.game", intent.data.ToString());
        }

        [Fact]
        public void FacebookButtonsReportUnavailable()
        {
            // Both calls log error code 0 at once.
            test_.FacebookInit();
            test_.FacebookLogin();

            Assert.Contains("MassPackTest EventMassPackFacebookInitError _errorCode: 0", log_);
            Assert.Contains("MassPackTest EventMassPackFacebookLoginError _errorCode: 0", log_);
        }
    }
}
