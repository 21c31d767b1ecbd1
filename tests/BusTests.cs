/*
 * Plays the bus showroom, bus level, splash screen and mode menu through the host's scripted
 * Session, asserting on named objects, the active scene, PlayerPrefs, Preferences and the log.
 * Session.Open loads a scene and runs commands, and Session.Run runs more in the same scene. Each
 * command is a "Type.Method" call with an optional argument, or "wait N" for N seconds of game
 * time. Both calls return the log text of their steps, which the tests search for ad, analytics
 * and leaderboard lines. Host.Get finds objects by name whether they are active or not.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BusTests
{
    static string Text(string name) => Host.Get(name).GetComponent<Text>().text;
    /// <summary>
    /// activeSelf is the object's own flag, so an object under an inactive parent can still read as
    /// on.
    /// </summary>
    static bool On(string name) => Host.Get(name).activeSelf;
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void ShowroomFollowsWrapsBuysAndLoads()
    {
        // Opening shows interstitial 1; LeftFun from bus 1 wraps round to the last, locked bus
        // (price 5000, Specs5 on), and within 3 s the camera has followed to x 80.
        var log = Session.Open("BusSelection", "wait 0.1", "BusSelection.LeftFun", "wait 3");
        Assert.Contains("ShowInterstitial(1)", log);
        Assert.Equal("5000", Text("price"));
        Assert.True(On("buyButton") && On("lockImage") && !On("PlayBtn") && On("Specs5"));
        Assert.Equal(80, Camera.main.transform.position.x, 0.1);
        // RightFun returns to the owned bus 1, so Play replaces Buy.
        Session.Run("BusSelection.RightFun");
        Assert.Equal("Owned", Text("price"));
        Assert.True(On("PlayBtn") && !On("buyButton"));
        // The next bus cannot be bought yet: the log holds a message containing ENOUGH and
        // Vehicle2 stays 0.
        Assert.Contains("ENOUGH", Session.Run("BusSelection.RightFun", "BusSelection.BuyButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("Vehicle2"));
        // 600 minus the 100 asserted below means this bus costs 500; SelectVehicle then starts the
        // loading bar.
        Preferences.Instance.Coins = 600;
        Session.Run("BusSelection.BuyButton", "BusSelection.SelectVehicle", "wait 0.05");
        Assert.Equal(100, Preferences.Instance.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle2"));
        Assert.Equal("Owned", Text("price"));
        Assert.True(On("loading") && Host.Get("FillBar").GetComponent<Slider>().value > 0);
        Session.Run("wait 1");
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);

        // RemoveAds is set before any time passes, so neither the opening interstitial nor one on
        // BackButton appears.
        Session.Open("BusSelection");
        Preferences.Instance.RemoveAds = 1;
        Assert.DoesNotContain("ShowInterstitial", Session.Run("wait 0.1", "BusSelection.BackButton"));
        Assert.Equal("ModeSelection", Scene);
    }

    [Fact]
    public void BusLevelSpawnsInstructsAndTimesOut()
    {
        // As the showroom would hand on bus 3 to a level picked from a menu.
        Session.Open("BusLevel");
        // Both values are read when RetryLevel restarts the level, which then spawns Vehicle3 at x
        // 10.
        GameManager.Instance.SessionStatus = 1;
        BusSelection.vehcileNumber = 3;
        Session.Run("LevelManager.RetryLevel", "wait 8.2");
        Assert.True(On("Vehicle3") && !On("Vehicle1") && On("Level1") && !On("Level2"));
        Assert.Equal(10, Host.Get("Vehicle3").transform.position.x);
        Assert.Equal("Pick up the passenger in 20 seconds", Text("Dialouge_Text"));
        // The instruction dialog holds time still until HideInstruction.
        Assert.Equal(0, Time.timeScale);
        Session.Run("LevelManager.HideInstruction", "wait 3");
        // Three seconds into the 20 s limit the clock shows 00:16 and the countdown sound is still
        // off; two seconds later the text is red and the sound on.
        Assert.Equal("00:16", Text("Timer"));
        Assert.False(On("CoundDownSFX"));
        Session.Run("wait 2");
        Assert.Equal(Color.red, Host.Get("Timer").GetComponent<Text>().color);
        Assert.True(On("CoundDownSFX"));
        Session.Run("wait 14");
        Assert.Equal("00:00", Text("Timer"));
        // At 00:00 the failed sound has played and the countdown sound has stopped, but the
        // LevelFailed panel waits 2 s more and arrives with interstitial 3.
        Assert.Equal("LevelFailed", LevelManager.Instance.SFX_Elements.FXAudioSource.played.name);
        Assert.False(On("CoundDownSFX") || On("LevelFailed"));
        Assert.Contains("ShowInterstitial(3)", Session.Run("wait 2"));
        Assert.True(On("LevelFailed") && On("Restart_Btn"));
        Assert.Equal("Level Failed", Text("Dialouge_Text"));

        Session.Open("BusLevel");
        LevelManager.Instance.usingBusSelection = false;
        // Start runs again with usingBusSelection off, which leaves PlayerMain at y -5.
        LevelManager.Instance.gameObject.SendMessage("Start");
        Assert.Equal(-5, Host.Get("PlayerMain").transform.position.y);
    }

    [Fact]
    public void BusLevelCompletesReportsAndGoesOn()
    {
        Session.Open("BusLevel", "wait 0.1", "LevelManager.HideInstruction");
        LevelManager.Instance.Objectives = 0;
        // With no objectives left, OnLevelCheck completes the level; within 2.1 s the panel is up,
        // Level is 2, score 2 is reported and interstitial 4 shows.
        var log = Session.Run("LevelManager.OnLevelCheck", "wait 2.1");
        Assert.Equal("LevelComplete", LevelManager.Instance.SFX_Elements.FXAudioSource.played.name);
        Assert.True(On("LevelComplete") && On("Next_Btn"));
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.Contains("ReportScore(2, leaderboard_best_score) ok", log);
        Assert.Contains("ShowInterstitial(4)", log);
        // The leaderboard keeps the best reported score, hence best=2; offline, nothing reaches
        // PlayGames at all.
        Assert.Contains("ShowLeaderboardUI(leaderboard_best_score) best=2", Session.Run("LevelManager.OnShowLeaderBoard"));
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.DoesNotContain("PlayGames", Session.Run("LevelManager.OnShowLeaderBoard"));

        // Next, with time running: the bar fills for 8 s, then level 2 on the same scene.
        Session.Open("BusLevel", "wait 0.1", "LevelManager.HideInstruction", "LevelManager.NextLevel", "wait 7.9");
        Assert.True(On("LoadingScreen") && Host.Get("FillBar").GetComponent<Slider>().value > 0.7f);
        Session.Run("wait 0.3");
        Assert.True(On("Level2") && !On("Level1") && !On("Timer") && !On("LoadingScreen"));
        LevelManager.Instance.Objectives = 0;
        Session.Run("LevelManager.HideInstruction", "LevelManager.OnLevelCheck", "wait 2.1");
        Assert.True(On("GameComplete") && !On("Next_Btn"));
    }

    [Fact]
    public void BusLevelPausesReloadsAndPaysVideosOnce()
    {
        Session.Open("BusLevel", "wait 0.1", "LevelManager.HideInstruction", "LevelManager.PauseGame");
        // Pausing stops both time and audio; resuming restores both and closes the dialog.
        Assert.True(On("Pause") && On("Resume_Btn") && AudioListener.pause);
        Assert.Equal(0, Time.timeScale);
        Session.Run("LevelManager.ResumeGame");
        Assert.True(!On("Dialogue") && Time.timeScale == 1 && !AudioListener.pause);

        var first = LevelManager.Instance;
        Preferences.Instance.RemoveAds = 1;
        var log = Session.Run("LevelManager.RetryLevel", "wait 4.2");
        Assert.DoesNotContain("ShowInterstitial(6)", log);
        // first == null holds because a destroyed object compares equal to null, as in Unity:
        // RetryLevel reloaded the level with a new LevelManager, and RemoveAds kept interstitial 6
        // from showing.
        Assert.True(first == null && LevelManager.Instance != null);
        // The video is loaded first; showing it pays 10 coins.
        ConsoliAds.Instance.LoadRewarded(5);
        Session.Run("LevelManager.ShowRewardedAds 5");
        Assert.Equal(10, Preferences.Instance.Coins);

        // MainMenu from a level leads to the LevelSelect scene.
        Session.Run("LevelManager.HideInstruction", "LevelManager.MainMenu", "wait 4.2");
        Assert.Equal("LevelSelect", Scene);
    }

    [Fact]
    public void SplashShowsEachInstructionThenLoadsSceneOne()
    {
        // The second tip is up 2 s after the first, and the scene switches between 8.85 s and 9.05
        // s; a fill of 0.33 at 3.05 s fits a bar filling over about 9 s (3.05 / 9 = 0.34).
        Session.Open("Loading", "AssetsLoadingScript.StartDisclaimer", "wait 1.05");
        Assert.Equal("Drag the guard to keep the balloon safe", Text("ShowText"));
        Session.Run("wait 2");
        Assert.Equal("Collect coins on the way", Text("ShowText"));
        Assert.Equal(0.33, Host.Get("FillBar").GetComponent<Image>().fillAmount, 0.02);
        Session.Run("wait 5.8");
        Assert.Equal("Loading", Scene);
        Session.Run("wait 0.2");
        Assert.Equal("LevelSelect", Scene);
    }

    [Fact]
    public void TapToPlayAndModeButtonsOpenTheirScenes()
    {
        Session.Open("Loading", "TaptoPlayScript.LoadMenuScene");
        Assert.Equal("MainMenu", Scene);
        Session.Open("ModeSelection");
        PlayerPrefs.SetInt("IsFirstTime", 1);
        // With IsFirstTime set, free mode logs the analytics start event and, 4 s later, opens
        // FreeMode, where CreatBg's count is 3.
        Assert.Contains("Start GamePlay:FreeMode", Session.Run("ModeSelection.OnModeFreeClick", "wait 4"));
        Assert.Equal(("FreeMode", 3), (Scene, Host.Get("CreatBg").GetComponent<CreatBg>().count));
        Session.Open("ModeSelection", "ModeSelection.OnModeChallangeClick");
        Assert.Equal("LevelSelect", Scene);
    }
}
