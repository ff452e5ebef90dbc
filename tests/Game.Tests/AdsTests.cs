/*
 * Tests for the ad and purchase layer, driven two ways: through the plug-in screen (MassPackTest)
 * and through the game's own menu and death flow. The checks read log lines, callback values and
 * saved state. Each test gets a fresh class instance, since xUnit builds one per test. The
 * constructor starts the servers, clears recorded purchases and begins collecting every log
 * message into log_. Dispose detaches the listener from the static event. Tests that wait on
 * network answers step frames with RunUntil; the rest use a fixed RunFrames count.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CubeTube;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Ads, purchases, free coins and the game's servers: the plug-in screen's buttons and the
    /// game's ad rules, answered by the stand-ins.</summary>
    public class AdsTests : SceneTest, IDisposable
    {
        /// <summary>
        /// Holds the condition text of every message logged since this test began; Count searches
        /// it by substring.
        /// </summary>
        private readonly List<string> log_ = new List<string>();
        private readonly Application.LogCallback listener_;

        public AdsTests()
        {
            // Run before the listener is attached, so whatever starting the servers or clearing
            // purchases logs is never counted.
            GameServers.Start();
            BillingStore.ClearPurchases();
            listener_ = (condition, stackTrace, type) => log_.Add(condition);
            // logMessageReceived is static, so Dispose has to detach this handler. Otherwise
            // earlier test instances would keep adding to their own lists.
            Application.logMessageReceived += listener_;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= listener_;
        }

        private static MassPackTest PluginScreen()
        {
            MassPackTest screen = new GameObject("MassPackTest", typeof(MassPackTest)).GetComponent<MassPackTest>();
            // Ten frames let the screen start up and load its ads before a test presses anything.
            // AdsStillLoadingOrUnknownAreReportedNotShown builds the screen without this step, to
            // catch ads that are still loading.
            RunFrames(10);
            return screen;
        }

        private int Count(string text)
        {
            // Matches substrings, so a prefix counts every longer line. For example,
            // "MoPubManagerInterstitialDidDismissEvent" counts dismissals for any ad unit.
            return log_.FindAll(line => line.Contains(text)).Count;
        }

        /// <summary>Frames until the condition holds, giving the servers' answers time to come.</summary>
        private static void RunUntil(Func<bool> done)
        {
            // At most 500 frames of 1/60 s, which is about 8.3 s of game time and at least 1 s of
            // sleeping. It stops without failing, so the assertions that follow report a timeout.
            for (int i = 0; i < 500 && !done(); i++)
            {
                StandIn.RunFrame(1f / 60f);
                Thread.Sleep(2);
            }
        }

        private static void StartGame()
        {
            MassGameCustom.Initialization();
            // Waits for the server's value of 3 rather than the bundled 5. It therefore returns
            // once the server's config has been applied, or after 500 frames.
            RunUntil(() => MassGameCustom.GetConfigMopubPlaysFromStart(MassGameCustom.MOPUB_SUMMARY) == 3);
        }

        private static void Die()
        {
            // Records a crash and then opens the summary menu. That is the point at which the
            // summary interstitial rule is checked.
            GameSave.AddDieCrash();
            MassGameCustomActions.EventStartSummaryMenu(0, true);
            RunFrames(3);
        }

        // The plug-in screen

        [Fact]
        public void InterstitialShowsOnceLoadedThenNotAgainWithinTheDelay()
        {
            MassPackTest screen = PluginScreen();
            screen.MopubInitializeInterstitialAds();
            Assert.Equal(1, Count("MassPackTest EventMassPackMopubInitializeInterstitialAdsSuccess"));

            screen.MopubShowInterstitialAd(MassGameCustom.MOPUB_SUMMARY);
            // The game is paused while the interstitial is up, and three frames later it runs
            // again at normal speed.
            Assert.Equal(0f, Time.timeScale);
            RunFrames(3);
            Assert.Equal(1, Count("MassPackTest EventMassPackShowInterstitialAdSuccess _id: Summary"));
            Assert.Equal(1f, Time.timeScale);

            screen.MopubShowInterstitialAdWithDelay(MassGameCustom.MOPUB_SUMMARY);
            // A second show inside the delay is refused at once with error 40, and no frames are
            // run before the check.
            Assert.Equal(1, Count("MassPackTest EventMassPackShowInterstitialAdError _id: Summary _errorCode: 40"));
        }

        [Fact]
        public void RewardedVideoEndsInSuccessWithItsReward()
        {
            PluginScreen();
            string result = null;
            MassPack.MopubShowRewardedAd(MassGameCustom.MOPUB_REWARDED_VIDEO_UNLOCK_SKIN, (id, isReward, amount) => result = id + " " + isReward + " " + amount);
            RunFrames(3);
            // The callback sees the ad's id, whether a reward was given, and the amount: here
            // "Unlock Skin", True and 1.
            Assert.Equal("Unlock Skin True 1", result);
        }

        [Fact]
        public void BannerLoadsShowsAndHides()
        {
            PluginScreen();
            int showError = 0;
            MassPack.MopubShowBannerAd(MassGameCustom.MOPUB_BANNER, null, (id, errorCode) => showError = errorCode);
            // The error callback already holds 20 before any frame runs. The test still expects
            // the banner to be showing three frames later.
            Assert.Equal(20, showError);
            RunFrames(3);
            Assert.True(MassPack.IsMoPubBannerShowing(MassGameCustom.MOPUB_BANNER));
            Assert.Equal(50f, MassPack.GetMoPubBannerHeight(MassGameCustom.MOPUB_BANNER));

            string hidden = null;
            MassPack.MopubHideBannerAd(MassGameCustom.MOPUB_BANNER, id => hidden = id);
            Assert.Equal("Banner", hidden);
            Assert.False(MassPack.IsMoPubBannerShowing(MassGameCustom.MOPUB_BANNER));
        }

        [Fact]
        public void ProductsCarryTheCataloguePrices()
        {
            MassPackTest screen = PluginScreen();
            screen.IAPRequestProducts();
            Assert.Equal(1, Count("MassPackTest EventMassPackIAPRequestProductsSuccess"));
            // The first catalogue entry is the one the screen lists as AD_FREE. Its id, price and
            // currency must come through unchanged.
            BillingStore.Product listed = BillingStore.Catalogue[0];
            MassPack.MassPackIAPProduct product = MassPack.GetIAPProduct(MassGameCustom.AD_FREE);
            Assert.Equal(listed.id, product.platformId_);
            Assert.Equal(listed.price, product.price_);
            Assert.Equal(listed.currency, product.currencyCode_);
        }

        [Fact]
        public void BuyingIsNotPaidAndNothingIsVerified()
        {
            MassPackTest screen = PluginScreen();
            screen.IAPBuyProduct(MassGameCustom.AD_FREE);
            RunFrames(10);
            // Without a recorded purchase the buy fails with 20, and no VerifyIapPurchase line is
            // logged at all.
            Assert.Equal(1, Count("MassPackTest EventMassPackIAPBuyProductError _id: Ad Free _errorCode: 20"));
            Assert.Equal(0, Count("VerifyIapPurchase"));
            Assert.False(GameSave.IsAdFree());
        }

        [Fact]
        public void RestoreFindsNothing()
        {
            MassPackTest screen = PluginScreen();
            screen.IAPRestoreProducts();
            // Seventy frames give the restore time to finish and report error 30 when there is
            // nothing to restore.
            RunFrames(70);
            Assert.Equal(1, Count("MassPackTest EventMassPackIAPRestoreProductError _errorCode: 30"));
        }

        [Fact]
        public void OfferWallClosesAndPaysOnlyCreditedPoints()
        {
            MassPackTest screen = PluginScreen();
            screen.FreeCoinsInitialize();
            Assert.Equal(1, Count("MassPackTest EventMassPackFreeCoinsInitializeSuccess"));

            screen.FreeCoinsShowTapjoy();
            RunFrames(6);
            // The expected text has two spaces before _closeCode and must match the logged line
            // exactly.
            Assert.Equal(1, Count("MassPackTest EventMassPackFreeCoinsShowTapjoyClose  _closeCode: 30"));
            Assert.Equal(0, Count("MassPackTest EventMassPackFreeCoinsShowTapjoySuccess"));

            // Points credited before the second showing are paid out when that wall closes. The
            // balance then drops to 0, and the close count reaches 2 across both showings.
            TapjoyServer.CreditPoints(7);
            screen.FreeCoinsShowTapjoy();
            RunFrames(6);
            Assert.Equal(2, Count("MassPackTest EventMassPackFreeCoinsShowTapjoyClose  _closeCode: 30"));
            Assert.Equal(1, Count("MassPackTest EventMassPackFreeCoinsShowTapjoySuccess _coinsAdded: 7"));
            Assert.Equal(0, TapjoyServer.Balance);
        }

        // The game

        [Fact]
        public void ServerConfigIsFetchedAndSaved()
        {
            StartGame();
            // The server's file asks for 3 plays, the bundled one for 5.
            Assert.Equal(3, MassGameCustom.GetConfigMopubPlaysFromStart(MassGameCustom.MOPUB_SUMMARY));
            // The fetched config is also saved under CONFIG_SAVE_NAME as JSON text.
            Assert.Contains("\"plays_from_start\":3", PlayerPrefs.GetString(MassGameCustom.CONFIG_SAVE_NAME));
        }

        [Fact]
        public void BundledConfigIsUsedWhileTheServerIsDown()
        {
            // Binding port 0 makes the OS pick a free port. Stopping the listener leaves that port
            // closed, so connections to it are refused.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string hostMap = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
            // Points the server's host name at the closed port for this test only. The finally
            // block puts the old value back, even if it was unset, so other tests reach the server
            // again.
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "game-server.example=127.0.0.1:" + closedPort);
            try
            {
                MassGameCustom.Initialization();
                RunUntil(() => Count("_ServerConfigResult Error") > 0);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_HOST_MAP", hostMap);
            }
            Assert.Equal(1, Count("_ServerConfigResult Error"));
            // When the fetch fails, the bundled value of 5 stays in force.
            Assert.Equal(5, MassGameCustom.GetConfigMopubPlaysFromStart(MassGameCustom.MOPUB_SUMMARY));
        }

        [Fact]
        public void SummaryShowsTheInterstitialAfterMoreDeathsThanConfiguredButNotWithinItsGap()
        {
            StartGame();
            MassGameCustomActions.EventStartMainMenu(true);
            // With plays_from_start at 3, the first three deaths show no interstitial.
            for (int i = 0; i < 3; i++) Die();
            Assert.Equal(0, Count("MoPubManagerInterstitialDidDismissEvent"));

            // The fourth death is the first above the configured 3, so the summary interstitial is
            // shown and dismissed.
            Die();
            Assert.Equal(1, Count("MoPubManagerInterstitialDidDismissEvent adUnitId: interstitial-summary-phone"));

            Die();
            // The fifth death falls inside the gap. The count of dismissals stays at 1 and the
            // refusal is logged with error 40.
            Assert.Equal(1, Count("MoPubManagerInterstitialDidDismissEvent"));
            Assert.Equal(1, Count("MassGameCustom EventMassPackShowInterstitialAdError _id: Summary _errorCode: 40"));
        }

        [Fact]
        public void BannerShowsInMenuAndGame()
        {
            StartGame();
            MassGameCustomActions.EventStartMainMenu(true);
            RunFrames(3);
            Assert.True(MassPack.IsMoPubBannerShowing(MassGameCustom.MOPUB_BANNER));
            MassGameCustomActions.EventStartGame();
            RunFrames(3);
            Assert.True(MassPack.IsMoPubBannerShowing(MassGameCustom.MOPUB_BANNER));
        }

        // The rules those rest on

        [Fact]
        public void RecordedPurchaseIsBoughtRestoredAndVerified()
        {
            // Recording the purchase with the billing store first is what lets the buy reach
            // verification, unlike in BuyingIsNotPaidAndNothingIsVerified.
            BillingStore.RecordPurchase(BillingStore.Catalogue[0].id);
            MassPackTest screen = PluginScreen();
            screen.IAPBuyProduct(MassGameCustom.AD_FREE);
            RunUntil(() => Count("MassPackTest EventMassPackVerifyIapPurchase") > 0);
            Assert.Equal(1, Count("MassPackTest EventMassPackVerifyIapPurchaseSuccess _id: Ad Free"));

            screen.IAPRestoreProducts();
            RunUntil(() => Count("MassPackTest EventMassPackRestoreVerifyIapPurchase") > 0);
            Assert.Equal(1, Count("MassPackTest EventMassPackRestoreVerifyIapPurchaseSuccess _id: Ad Free"));
            Assert.True(GameSave.IsAdFree());
        }

        [Fact]
        public void VerifyServerRejectsAReceiptTheStoreNeverIssued()
        {
            PluginScreen();
            MassPack.Instance.StartActiveIAP(MassGameCustom.AD_FREE);
            // The receipt names the ad-free product but carries a signature the store never
            // issued.
            MassPack.Instance.SetActiveIAPReceipt("{\"productId\":\"com.cubetube.adfree\"}", "forged");
            int errorCode = 0;
            MassPack.ServerVerifyIapPurchase(null, (id, code, text) => errorCode = code);
            RunUntil(() => errorCode != 0);
            // Error 20 is the verify server's rejection, delivered through the error callback.
            Assert.Equal(20, errorCode);
        }

        [Fact]
        public void AdFreePlayerGetsNoBannerAndNoInterstitial()
        {
            BillingStore.RecordPurchase(BillingStore.Catalogue[0].id);
            StartGame();
            // Restoring the recorded purchase is what marks the player ad-free before any ads are
            // asked for.
            MassPack.IAPRestoreProducts();
            RunFrames(70);
            Assert.True(GameSave.IsAdFree());

            MassGameCustomActions.EventStartMainMenu(true);
            // Five deaths is more than the configured 3, yet no interstitial appears.
            for (int i = 0; i < 5; i++) Die();
            Assert.False(MassPack.IsMoPubBannerShowing(MassGameCustom.MOPUB_BANNER));
            Assert.Equal(0, Count("MoPubManagerInterstitialDidDismissEvent"));
        }

        [Fact]
        public void AdsStillLoadingOrUnknownAreReportedNotShown()
        {
            MassPackTest screen = new GameObject("MassPackTest", typeof(MassPackTest)).GetComponent<MassPackTest>();
            // The screen gets no frames before this call, so the summary ad is still loading
            // (error 30). "Pause" is an id the screen does not know (error 15).
            screen.MopubShowInterstitialAd(MassGameCustom.MOPUB_SUMMARY);
            screen.MopubShowInterstitialAd("Pause");
            int rewardedError = 0;
            MassPack.MopubShowRewardedAd(MassGameCustom.MOPUB_REWARDED_VIDEO_GET_GEMS, null, (id, errorCode) => rewardedError = errorCode);
            RunFrames(3);
            Assert.Equal(1, Count("MassPackTest EventMassPackShowInterstitialAdError _id: Summary _errorCode: 30"));
            Assert.Equal(1, Count("MassPackTest EventMassPackShowInterstitialAdError _id: Pause _errorCode: 15"));
            Assert.Equal(30, rewardedError);
            Assert.Equal(0, Count("MoPubManagerInterstitialDidDismissEvent"));
        }
    }
}
