/*
 * Drives the game's scenes through Session command lines and checks the scene objects, preferences
 * and printed output that result. Each test starts a scene with Session.Open, either directly or
 * through Play or Level. Later Session.Run batches then carry game time forward, so the order of
 * runs decides what each assertion sees. Get, imported statically from Host, finds scene objects
 * by name. The helpers read components, the score text and the active scene's name from those
 * objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class PlayTests
{
    static T GetComponent<T>(string name) => Get(name).GetComponent<T>();
    /// <summary>
    /// Reads the score shown on screen; int.Parse throws if ScoreText does not hold a plain
    /// integer.
    /// </summary>
    static int Score => int.Parse(GetComponent<Text>("ScoreText").text);
    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>Free play from the menu by an install that has seen the tutorial.</summary>
    static string Play(params string[] lines)
    {
        Session.Open("MainMenu");
        // Set after Open and before the play button is pressed, so the free-play scene sees it on
        // entry; the tutorial test leaves it unset and gets the help panel instead.
        PlayerPrefs.SetInt("IsFirstTime", 1);
        // The one-second wait lets the free-play scene start before the caller's lines run.
        return Session.Run(new[] { "MainMenu.PlayBtn", "wait 1" }.Concat(lines).ToArray());
    }

    static string Level(int n, int highest, float seconds)
    {
        Session.Open("MainMenu");
        // Set before the challenge button, so the run starts with this many levels unlocked.
        Preferences.Instance.Level = highest;
        return Session.Run("MainMenu.ChallangeBtn", "LevelSelect.PlayLevel " + n, "wait " + seconds);
    }

    [Fact]
    public void FreePlayScoresSpawnsSegmentsAndChangesSets()
    {
        // LoadStore from free play leads to the Store scene, as the game-over test also checks.
        Play("Ballon.LoadStore");
        // Coins are given once inside the store so that the purchases below can be paid for.
        Preferences.Instance.Coins = 50;
        // Buys and selects shape 2 and guard 3, goes home and plays again, so the new choices are
        // loaded into a fresh free-play scene.
        Session.Run("StoreManager.btnShap 2", "StoreManager.btnGuard 3", "StoreManager.btnSelectedShap 2", "StoreManager.btnSelectedGuard 3",
            "StoreManager.HomeBtnClick", "MainMenu.PlayBtn", "wait 1");
        var b = GetComponent<CheckBallonCollision>("Ballon");
        Assert.Equal("Shape2", GetComponent<SpriteRenderer>("Ballon").sprite.name);
        Assert.Equal("Guard3", GetComponent<SpriteRenderer>("Guard").sprite.name);
        Assert.Equal((4f, 4.2f), (b.colliderMain.radius, b.colliderEffector.radius));
        Assert.InRange(Score, 50, 62);
        var bg = GetComponent<CreatBg>("CreatBg");
        Session.Run("wait 2.5");
        // After 2.5 more seconds the newest segment sits 198 units above the previous one,
        // compared to zero decimal places.
        Assert.Equal(198, bg.currentLevel.position.y - bg.LastLevel.position.y, 0);
        Assert.InRange(bg.LastLevel.position.y, -53, -50);
        // The previous segment still exists 5.8 seconds later and is gone within the next 0.1
        // seconds.
        Session.Run("wait 5.8");
        Assert.NotNull(bg.LastLevel);
        Session.Run("wait 0.1");
        Assert.True(bg.LastLevel == null);
        var sets = new List<string>();
        var bgs = new List<string>();
        // Past the default stretch at count 28 the cycle starts again.
        for (int i = 0; i < 420; i++)
        {
            Session.Run("wait 1");
            // Digits are stripped so that numbered copies of one set compare as the same name.
            sets.Add(Regex.Replace(bg.currentLevel.name, @"\d", ""));
            bgs.Add(bg.currentBg.name);
        }
        // Keeps only the entries that differ from the one before, which gives the order in which
        // sets followed each other.
        Assert.Equal(new[] { "Default", "Trees", "Shapes", "Fantasy", "Default", "Trees" }, sets.Where((s, i) => i == 0 || s != sets[i - 1]));
        Assert.Equal(new[] { "Bg", "Bg1", "Bg2", "Bg3", "Bg4" }, bgs.Distinct());
        Assert.True(Score > 17000);
    }

    [Fact]
    public void ChallengeLevelEndsWithTheWinPanel()
    {
        // Plays level 1 with one level unlocked, then waits 5 seconds.
        string run = Level(1, 1, 5);
        Assert.Equal("Level1", Scene);
        var bg = GetComponent<CreatBg>("CreatBg");
        Assert.StartsWith("Fantasy", bg.currentLevel.name);
        // No completion is reported in the first 5 seconds, and one is reported by 17 seconds.
        Assert.DoesNotContain("Complete GamePlay:ChallangeMode", run);
        run = Session.Run("wait 12");
        Assert.Contains("[GameAnalytics] Complete GamePlay:ChallangeMode 1", run);
        Assert.StartsWith("Fantasy", bg.currentLevel.name);
        run += Session.Run("wait 18");
        // By about 35 seconds the interstitial has been shown and the unlocked level has risen
        // from 1 to 2, while time still runs normally.
        Assert.Contains("ShowInterstitial(4)", run);
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.Equal(1, Time.timeScale);
        run += Session.Run("wait 3");
        // Within 3 more seconds time stops and the win panel has moved to y = -28.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(-28, Get("WinPanel").transform.localPosition.y, 0.01);
        // The win runs once.
        Assert.Equal((1, 1), (Regex.Matches(run, "Complete GamePlay").Count, Regex.Matches(run, @"ShowInterstitial\(4\)").Count));
    }

    [Fact]
    public void GuardKnocksHurdlesAndTakesPickups()
    {
        // Free play with no extra lines; the hurdles have already left their rest pose of x = -8
        // and zero rotation.
        Play();
        Assert.NotEqual(-8, Get("MovingHurdles").transform.localPosition.x);
        Assert.NotEqual(0, Get("SpinningHurdles").transform.rotation.eulerAngles.z);
        Session.Run("drag Guard 3 -2");
        Assert.True((Get("Guard").transform.position - new Vector3(3, -2, 0)).magnitude < 0.001f);
        // The guard moves one unit in the frame before it hits.
        Get("Guard").transform.position = new Vector3(4, -2, 0);
        // One batch of hits: a moving hurdle, a blast piece, a coin pickup, a spinning hurdle, a
        // plain hurdle and the drop trigger, then a jump key.
        Session.Run("wait 0.01", "collide Guard MovingHurdle", "collide Guard BlastPiece1", "collide Guard CoinsUp",
            "collide HurdleCollionScript SpinHurdle", "collide DestroyObjectSxriptForAll Hurdle", "trigger DropingScript Ballon", "key Jump");
        // A knocked moving hurdle loses its tween components and falls under gravity with an x
        // velocity of 30.
        Assert.Null(GetComponent<ObjectMovingItween>("MovingHurdles"));
        Assert.Null(GetComponent<iTween>("MovingHurdles"));
        Assert.Equal(1, GetComponent<Rigidbody2D>("MovingHurdle").gravityScale);
        Assert.Equal(30, GetComponent<Rigidbody2D>("MovingHurdle").velocity.x, 0.01);
        Assert.True(Get("BlastEffect").activeSelf);
        Assert.Equal(1, GetComponent<Rigidbody2D>("SpinHurdle").gravityScale);
        Assert.Null(Get("Hurdle"));
        Assert.Null(Get("CoinsUp"));
        Assert.Equal((10f, 1f), (GetComponent<Rigidbody2D>("Rock").velocity.x, GetComponent<Rigidbody2D>("Rock").gravityScale));
        var rock = Get("Rock");
        // The camera is off its rest position right after the hits and settles back within a
        // second.
        Assert.NotEqual(Vector3.zero, Get("Main Camera").transform.localPosition);
        // The coin from CoinsUp is credited only after the one-second wait, so the count goes from
        // 0 to 1.
        Assert.Equal(0, Preferences.Instance.Coins);
        Session.Run("wait 1");
        Assert.Equal(1, Preferences.Instance.Coins);
        Assert.Null(Get("BlastPiece1"));
        Assert.True(Get("Main Camera").transform.localPosition.magnitude < 0.01f);
        Session.Run("collide Guard BoostUpSpeed");
        // A speed boost runs time at 3 and moves the balloon to layer 5; 4.1 seconds later both
        // are back at 1 and layer 11.
        Assert.Equal((3f, 5), (Time.timeScale, Get("Ballon").layer));
        Assert.True(Get("BallonBoost").activeSelf && Get("GuardBoost").activeSelf);
        Session.Run("wait 2");
        // Seven seconds after the drop the rock is gone, before its segment.
        Assert.True(rock == null && Get("Segment") != null);
        Session.Run("wait 2.1");
        Assert.Equal((1f, 11), (Time.timeScale, Get("Ballon").layer));
        Assert.False(Get("BallonBoost").activeSelf || Get("GuardBoost").activeSelf);
    }

    [Fact]
    public void GameOverShowsThePanelThenReturnsToTheMenu()
    {
        Play();
        Preferences.Instance.Coins = 20;
        Session.Run("collide Ballon Hurdle");
        int score = Score;
        // A loss slows time to 0.5, hides the balloon sprite and the guard, and shows the burst.
        Assert.Equal((0.5f, false, false, true), (Time.timeScale, GetComponent<SpriteRenderer>("Ballon").enabled, Get("Guard").activeSelf, Get("BallonBurst").activeSelf));
        Assert.Equal((score.ToString(), "20"), (GetComponent<Text>("FinalScore").text, GetComponent<Text>("FinalDiamond").text));
        Session.Run("wait 2.1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get("GameOver").activeSelf && Get("ContinueBtn").activeSelf && Get("StoreTutorial").activeSelf);
        string run = Session.Run("Ballon.OnAddScoreToLeaderBorad", "Ballon.OnShowLeaderBoard");
        // With the network reachable, both leaderboard calls print their result for this score.
        Assert.Contains($"ReportScore({score}, leaderboard_best_score) ok", run);
        Assert.Contains($"ShowLeaderboardUI(leaderboard_best_score) best={score}", run);
        Application.internetReachability = NetworkReachability.NotReachable;
        // Unreachable, neither call prints anything mentioning PlayGames.
        Assert.DoesNotContain("PlayGames", Session.Run("Ballon.OnAddScoreToLeaderBorad", "Ballon.OnShowLeaderBoard"));
        Session.Run("wait 8.5");
        // The return to the menu happens between 10.6 s (2.1 + 8.5) and 11.1 s after the loss.
        Assert.Equal("FreeMode", Scene);
        Session.Run("wait 0.5");
        Assert.Equal("MainMenu", Scene);

        // A second round in the same test: Restart reloads free play at normal speed with the
        // game-over panel closed.
        Play("collide Ballon Hurdle", "Ballon.Restart");
        Assert.Equal(("FreeMode", 1f, false), (Scene, Time.timeScale, Get("GameOver").activeSelf));
        Session.Run("Ballon.HomeBtn");
        Assert.Equal("MainMenu", Scene);
        Session.Run("MainMenu.PlayBtn", "Ballon.LoadStore");
        Assert.Equal("Store", Scene);
    }

    [Fact]
    public void ReviveBringsTheBalloonBack()
    {
        // The revive is taken 3 seconds after the loss.
        Play("collide Ballon Hurdle", "wait 3", "Ballon.ShowREwardVideo");
        Assert.False(Get("GameOver").activeSelf || Get("ReviveCollider").activeSelf || Get("ContinueBtn").activeSelf);
        Assert.True(Get("Guard").activeSelf && GetComponent<SpriteRenderer>("Ballon").enabled && GetComponent<CircleCollider2D>("Ballon").enabled);
        int score = Score;
        Session.Run("wait 1");
        // Play resumes at 60 points per second.
        Assert.Equal(score + 60, Score);
    }

    [Fact]
    public void TutorialRunsOnTheFirstEntryOfAnInstall()
    {
        // Opens without setting IsFirstTime, so this counts as the first entry of the install.
        Session.Open("MainMenu", "MainMenu.PlayBtn", "wait 1");
        Assert.True(Get("HelpPanel").activeSelf && Get("TutorialManager").activeSelf);
        Assert.Equal(0.1f, Time.timeScale);
        Session.Run("CreatBg.DisableHelp HelpPanel", "drag Guard 5 0 2.5");
        Assert.False(Get("HelpPanel").activeSelf);
        Assert.Equal(("Knock the hurdles away", 0.1f), (GetComponent<Text>("ExpText").text, Time.timeScale));
        // Two of the three hurdles do not end the tutorial; the moving hurdle does, after which
        // time runs at 0.4 with no score yet.
        Session.Run("collide Guard Hurdle", "collide Guard SpinHurdle");
        Assert.Equal("Knock the hurdles away", GetComponent<Text>("ExpText").text);
        Session.Run("collide Guard MovingHurdle", "wait 0.5");
        Assert.Equal(("You are now good to go!", 0.4f, 0), (GetComponent<Text>("ExpText").text, Time.timeScale, Score));
        Session.Run("wait 1");
        int score = Score;
        Session.Run("wait 1");
        // One second later time is back to 1 and scoring runs at 60 per second.
        Assert.Equal((1f, score + 60), (Time.timeScale, Score));
    }

    [Fact]
    public void NoSegmentRepeatsWithinThreePicksAcrossWindows()
    {
        Session.Open("FreeMode", "wait 0.1");
        // Runs the picker 35 times and collects the digit that each call prints after randomVal.
        var picks = Regex.Matches(Session.Run(Enumerable.Repeat("CreatBg.randomdistinctValues", 35).ToArray()), @"randomVal(\d)")
            .Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(35, picks.Count);
        // Each pick differs from both of the two picks before it.
        for (int i = 2; i < 35; i++) Assert.DoesNotContain(picks[i], new[] { picks[i - 1], picks[i - 2] });
        // Each window of seven picks is drawn anew.
        Assert.True(picks.Chunk(7).Skip(1).Select(w => string.Concat(w)).Distinct().Count() > 1);
    }

    [Fact]
    public void DragStaysInsideThePlayfield()
    {
        Play("drag Guard 40 40");
        // Dragging is clamped to x in [-14.5, 14.5] and y in [-16.41, 27].
        Assert.Equal(new Vector3(14.5f, 27, 0), Get("Guard").transform.position);
        Session.Run("drag Guard -40 -40");
        Assert.Equal(new Vector3(-14.5f, -16.41f, 0), Get("Guard").transform.position);
    }

    [Fact]
    public void OnlyTheHighestLevelUnlocksAndNeverPast11()
    {
        // Finishing level 10 when it is the highest unlocked raises the unlocked level to 11.
        Level(10, 10, 38);
        Assert.Equal(("Level10", 11), (Scene, Preferences.Instance.Level));
        // Finishing level 2 when level 5 is unlocked leaves the unlocked level at 5.
        Level(2, 5, 38);
        Assert.Equal(("Level2", 5), (Scene, Preferences.Instance.Level));
    }

    [Fact]
    public void ReviveStopsTheReturnToTheMenuEvenAfterASecondLoss()
    {
        // After a revive and a second loss, 12 seconds pass without a return to the menu; the
        // count ring is full and the game-over panel is open.
        Play("collide Ballon Hurdle", "wait 3", "Ballon.ShowREwardVideo", "collide Ballon SpinHurdle", "wait 12");
        Assert.Equal("FreeMode", Scene);
        Assert.True(GetComponent<Image>("CountRing").fillAmount >= 1 && Get("GameOver").activeSelf);
    }
}
