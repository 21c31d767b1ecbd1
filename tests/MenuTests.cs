/*
 * Runs the main menu, level select, store, rating dialog and the notification, analytics and
 * privacy scripts through the scripted Session, checking the scene, which objects are on, whether
 * buttons are interactable, Preferences values and the log. Besides "Type.Method" calls and "wait
 * N", commands include "key Escape" with an optional hold time, and "pause", "resume" and "quit"
 * for app-level events. A tap aimed at a button that is not interactable logs "tap refused", and
 * its handler does not run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static bool On(string name) => Host.Get(name).activeSelf;
    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    static Preferences Prefs => Preferences.Instance;
    static bool Enabled(string button) => Host.Get(button).GetComponent<Button>().interactable;

    [Fact]
    public void TutorialYesShowsShieldThenPanelNoDeclinesAndMenuShowsInterstitial()
    {
        // Opening shows interstitial 0; TutorialYes sets FirstTime to 3 and shows the shield at
        // once, but the tutorial panel only 2 s later.
        var log = Session.Open("MainMenu", "wait 0.1", "MainMenu.TutorialYes");
        Assert.Contains("ShowInterstitial(0)", log);
        Assert.True(On("tutorialShield"));
        Assert.False(On("tutorialPanal") || On("tutorialPermission"));
        Assert.Equal(3, Prefs.FirstTime);
        Session.Run("wait 2");
        Assert.True(On("tutorialPanal"));

        // Declining sets FirstTime to 100, and no tutorial object appears even after 2 s.
        Session.Open("MainMenu", "wait 0.1", "MainMenu.TutorialNo", "wait 2");
        Assert.Equal(100, Prefs.FirstTime);
        Assert.False(On("tutorialPermission") || On("tutorialShield") || On("tutorialPanal"));
    }

    [Fact]
    public void MenuButtonsOpenTheirScenesAndAddressesAndBackQuits()
    {
        Session.Open("MainMenu", "wait 0.1", "MainMenu.PlayBtn");
        Assert.Equal("FreeMode", Scene);
        Assert.True(GameManager.Instance.IsFreeMode);
        Session.Open("MainMenu", "wait 0.1", "MainMenu.ChallangeBtn");
        Assert.Equal("LevelSelect", Scene);
        Assert.False(GameManager.Instance.IsFreeMode);
        Session.Open("MainMenu", "wait 0.1", "MainMenu.OnStoreBtnClick");
        Assert.Equal("Store", Scene);

        // Escape on the menu quits the app, which stops the host.
        var log = Session.Open("MainMenu", "wait 0.1", "MainMenu.MoreFunBtn", "MainMenu.PrivacyPolicy", "key Escape");
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example", log);
        Assert.Contains("OpenURL http://www.studio.example/privacy-policy/", log);
        Assert.Contains("[Application] Quit", log);
        Assert.False(Host.Running);
    }

    [Fact]
    public void PaidPurchasesAndRestoreGrantOnceEachAfterReturnsToTheMenu()
    {
        var log = Session.Open("MainMenu", "wait 0.1", "MainMenu.RemoveAdsUp", "MainMenu.RestorePurchases",
            "MainMenu.OnStoreBtnClick", "wait 0.1", "StoreManager.BuyDiamonds 3");
        // With AnswersPaid false the store fails the purchase, and the restore and the coin pack
        // grant nothing.
        Assert.Contains("BuyProduct(remove_ads) FAILED", log);
        Assert.Equal(0, Prefs.RemoveAds + Prefs.Coins);

        VoxelBusters.NativePlugins.Billing.AnswersPaid = true;
        // Each return to the menu destroys a duplicate PurchaseController, which must take all its handlers along.
        Session.Run("StoreManager.HomeBtnClick", "wait 0.1", "MainMenu.ChallangeBtn", "wait 0.1", "LevelSelect.UnlockLevel", "wait 0.1");
        Assert.Equal(10, Prefs.Level);
        Assert.True(Enabled("Level10Btn"));
        Session.Run("LevelSelect.BackBtn", "wait 0.1", "MainMenu.RemoveAdsUp");
        Assert.Equal(1, Prefs.RemoveAds);
        // The four coin products pay 10 + 100 + 1000 + 10000 = 11110, and with RemoveAds owned no
        // interstitial shows on the way home.
        log = Session.Run("MainMenu.OnStoreBtnClick", "wait 0.1", "StoreManager.BuyDiamonds 2", "StoreManager.BuyDiamonds 3",
            "StoreManager.BuyDiamonds 4", "StoreManager.BuyDiamonds 5", "StoreManager.HomeBtnClick", "wait 0.1");
        Assert.DoesNotContain("ShowInterstitial", log);
        Assert.Equal(11110, Prefs.Coins);
        Session.Run("MainMenu.RestorePurchases");
        // Restore returns each product bought once, so every coin pack pays again (11110 × 2 =
        // 22220) and the level unlock flag is set.
        Assert.Equal(22220, Prefs.Coins);
        Assert.True(GameManager.Instance.unlockLevel);
    }

    [Fact]
    public void LeaderboardShowsOnlyOnline()
    {
        Assert.Contains("ShowLeaderboardUI(leaderboard_best_score)", Session.Open("MainMenu", "wait 0.1", "MainMenu.OnShowLeaderBoard"));
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, the menu does not call the leaderboard at all.
        Assert.DoesNotContain("ShowLeaderboardUI", Session.Run("MainMenu.OnShowLeaderBoard"));
    }

    /// <summary>
    /// Goes to level select and back until the rating dialog shows, returning how many trips it
    /// took, or 0 if 12 pass without it.
    /// </summary>
    static int OpensUntilRating()
    {
        for (int n = 1; n <= 12; n++)
        {
            Session.Run("MainMenu.ChallangeBtn", "wait 0.1", "LevelSelect.BackBtn", "wait 0.1");
            if (On("RateUsDilog")) return n;
        }
        return 0;
    }

    [Fact]
    public void RatingShowsOnThirdOpenThenAfterTenOrSixByAnswer()
    {
        Session.Open("MainMenu", "wait 0.1");
        // Counting the first open, the second return is the third menu open; after yes the dialog
        // waits 10 more returns, after no it waits 6, and no also opens a feedback mail.
        Assert.Equal(2, OpensUntilRating());
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.balloon", Session.Run("RatingDialog.eventHandler yes"));
        Assert.False(On("RateUsDilog"));
        Assert.Equal(10, OpensUntilRating());
        var log = Session.Run("RatingDialog.eventHandler no");
        Assert.Contains("OpenURL mailto:support@example.com?subject=Feedback%20%3aExample%7c1.0%7cAndroid&body=", log);
        Assert.Equal(6, OpensUntilRating());
        Session.Run("RatingDialog.eventHandler later");
        Assert.False(On("RateUsDilog"));
    }

    [Fact]
    public void LevelSelectLocksPastProgressAndLoadsLevelNPlusTwo()
    {
        Session.Open("LevelSelect", "wait 0.1");
        // A fresh save has only level 1 open; a tap on the locked Level10Btn is refused and loads
        // nothing.
        Assert.True(Enabled("Level1Btn") && On("Level1Number"));
        Assert.False(Enabled("Level2Btn") || On("Level2Number"));
        Assert.Contains("tap refused: Level10Btn", Session.Run("LevelSelect.PlayLevel 10"));
        Assert.False(On("LoadingScreen"));
        // The back button, held, goes to the menu once and does not quit there.
        Assert.DoesNotContain("Quit", Session.Run("key Escape 0.5"));
        Assert.Equal("MainMenu", Scene);
        Prefs.Level = 10;
        // With level 10 reached, the same tap shows the loading screen, and 0.5 s later the
        // Level10 scene opens with GameManager set to level 10 and SessionStatus 1.
        Session.Run("MainMenu.ChallangeBtn", "LevelSelect.PlayLevel 10");
        Assert.True(On("LoadingScreen"));
        Session.Run("wait 0.5");
        Assert.Equal("Level10", Scene);
        Assert.Equal((10, 1), (GameManager.Instance.CurrentLevel, GameManager.Instance.SessionStatus));
        Session.Open("LevelSelect", "wait 0.1", "LevelSelect.BackBtn");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void StoreSellsShapesAndGuardsForCoinsAndLightsThePick()
    {
        // With no coins, buying shape 2 and guard 2 leaves them locked and shows the video button;
        // an unowned shape cannot be selected.
        Session.Open("MainMenu", "wait 0.1", "MainMenu.OnStoreBtnClick", "wait 0.1", "StoreManager.btnShap 2", "StoreManager.btnGuard 2");
        Assert.True(On("videoBtn") && On("Shape2Lock") && On("Guard2Lock"));
        Assert.Contains("tap refused: Shape3", Session.Run("StoreManager.btnSelectedShap 3"));
        Assert.Equal(1, GameManager.Instance.selectedShape);
        // Each rewarded video pays 10 coins: 18 in all give 180, exactly what shapes and guards 2
        // to 4 cost together, leaving 0.
        Assert.Contains("LoadRewarded(7)", Session.Run("StoreManager.ShowREwardVideo"));
        Assert.Equal("10", Host.Get("Coins").GetComponent<Text>().text);
        Session.Run(Enumerable.Repeat("StoreManager.ShowREwardVideo", 17).ToArray());
        Session.Run(new[] { 2, 3, 4 }.SelectMany(n => new[] { "StoreManager.btnShap " + n, "StoreManager.btnGuard " + n }).ToArray());
        Assert.Equal(0, Prefs.Coins);
        Session.Run("StoreManager.btnSelectedShap 3", "StoreManager.btnSelectedGuard 4");
        Assert.True(On("Shape3Light") && On("Guard4Light") && !On("Shape1Light") && !On("Guard1Light"));
        Assert.Equal((3, 4), (GameManager.Instance.selectedShape, GameManager.Instance.selectedGuard));
        Session.Run("StoreManager.HomeBtnClick", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
        // Reopening the store shows every bought item unlocked and enabled, so ownership outlives
        // the store scene.
        Session.Run("MainMenu.OnStoreBtnClick", "wait 0.1");
        foreach (var item in new[] { "Shape2", "Shape3", "Shape4", "Guard2", "Guard3", "Guard4" })
            Assert.True(Enabled(item) && !On(item + "Lock"));
    }

    [Fact]
    public void StoreTutorialStepsGoInOrderOnlyThenMenuShowsSecondPanel()
    {
        // After TutorialYes and 2.1 s in the store, the store's tutorial shield and first panel
        // are up.
        Session.Open("MainMenu", "wait 0.1", "MainMenu.TutorialYes", "MainMenu.OnStoreBtnClick", "wait 2.1");
        Assert.True(On("tutorialShield") && On("tutorialPanal"));
        // Taken before the guard step, the diamond and home steps leave FirstTime at 4: each step
        // counts only in its turn.
        Session.Run("StoreManager.FirstTimeDiamondClick", "StoreManager.FirstTimeHomeClick");
        Assert.Equal(4, Prefs.FirstTime);
        Session.Run("StoreManager.FirstTimeGuardClick");
        Assert.True(On("tutorialPanal2") && !On("tutorialPanal"));
        Session.Run("StoreManager.FirstTimeDiamondClick");
        Assert.True(On("tutorialPanal3") && !On("tutorialPanal2"));
        Session.Run("StoreManager.FirstTimeHomeClick");
        Assert.Equal(7, Prefs.FirstTime);
        Assert.False(On("tutorialPanal3"));
        // Back on the menu, FirstTime moves to 8 and the menu shows its second tutorial panel.
        Session.Run("StoreManager.HomeBtnClick", "wait 0.1");
        Assert.True(On("tutorialPanal2"));
        Assert.Equal(8, Prefs.FirstTime);
    }

    [Fact]
    public void DailyNotificationIsOneOfTheScenesMessages()
    {
        var log = Session.Open("MainMenu", "wait 1.1");
        var messages = Host.Get("NotificationScript").GetComponent<NotificationScript>().Notifications;
        // 3600000 ms is one hour to the first notice, and 86400000 ms is one day between repeats;
        // the text must be one of the script's Notifications.
        Assert.Contains(messages, m => log.Contains("[LocalNotification] #1 in 3600000 ms, every 86400000 ms: Balloon Game - " + m));
    }

    [Fact]
    public void AnalyticsReportsStartPauseResumeAfterPauseAndQuit()
    {
        var log = Session.Open("MainMenu", "wait 0.1", "resume");
        Assert.Contains("Start GameStart", log);
        Assert.DoesNotContain("GameResume", log);
        // A resume with no pause before it reports nothing; pause then resume report GamePaused
        // complete, followed at once by GameResume start.
        log = Session.Run("pause", "resume", "quit");
        // Removing carriage returns lets the \n match whatever line endings the log uses.
        Assert.Contains("Complete GamePaused\n[GameAnalytics] Start GameResume", log.Replace("\r", ""));
        Assert.Contains("Complete GameQuit", log);
    }

    [Fact]
    public void PrivacyOpensItsLinkOrTheDefault()
    {
        Assert.Contains("OpenURL http://www.studio-site.example/privacy-policy/", Session.Open("MainMenu", "wait 0.1", "PrivacyScript.PrivacyPolicy"));
        // A link set on the script before any time passes replaces the default one.
        Session.Open("MainMenu");
        Host.Get("PrivacyScript").GetComponent<PrivacyScript>().PrivacyPolicyLink = "https://own.example/privacy/";
        Assert.Contains("OpenURL https://own.example/privacy/", Session.Run("wait 0.1", "PrivacyScript.PrivacyPolicy"));
    }
}
