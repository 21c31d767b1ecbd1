/*
 * Starts the game from its main menu and through its program entry point. The checks cover
 * first-run defaults and preferences carried over between starts in PlayerPrefs.txt. Start feeds
 * command lines on standard input and invokes the entry point with the given arguments.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainMenuOpenedFreshAsksTutorialPermissionAndSeedsDefaults()
    {
        Session.Open(null, "wait 0.1");
        Assert.True(Host.Get("tutorialPermission").activeSelf);
        // A fresh menu seeds shape1 and Gaurd1 at 100 and leaves shape2 at 0.
        Assert.Equal(2, Preferences.Instance.FirstTime);
        Assert.Equal(100, PlayerPrefs.GetInt("shape1"));
        Assert.Equal(100, PlayerPrefs.GetInt("Gaurd1"));
        Assert.Equal(0, PlayerPrefs.GetInt("shape2"));
    }

    /// <summary>The example's own start: dotnet run --project example [-- scene], the lines on standard input.</summary>
    static void Start(string[] args, params string[] lines)
    {
        Console.SetIn(new StringReader(string.Join("\n", lines)));
        // The arguments array is wrapped in object[] because Invoke takes one element per
        // parameter.
        typeof(Host).Assembly.EntryPoint.Invoke(null, new object[] { args });
    }

    [Fact]
    public void ProgressIsKeptInTheFileFromOneStartToTheNext()
    {
        string home = Directory.GetCurrentDirectory(), dir = Directory.CreateTempSubdirectory().FullName;
        // Runs in a new temporary directory so the preferences file is created and read there.
        Directory.SetCurrentDirectory(dir);
        try
        {
            // Fifty store reward videos bring the coins to 500.
            Start(new string[0], new[] { "MainMenu.OnStoreBtnClick" }.Concat(Enumerable.Repeat("StoreManager.ShowREwardVideo", 50)).ToArray());
            Assert.Contains("Coins 500", File.ReadAllLines("PlayerPrefs.txt"));
            // The second start opens BusSelection and buys vehicle 2 with the saved 500 coins,
            // leaving 0.
            Start(new[] { "BusSelection" }, "BusSelection.RightFun", "BusSelection.BuyButton");
            Assert.Equal((0, 1), (Preferences.Instance.Coins, PlayerPrefs.GetInt("Vehicle2")));
            Assert.Contains("Vehicle2 1", File.ReadAllLines("PlayerPrefs.txt"));
        }
        finally
        {
            Directory.SetCurrentDirectory(home);
            Directory.Delete(dir, true);
        }
    }
}
