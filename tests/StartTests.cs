using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainMenuOpenedFreshAsksTutorialPermissionAndSeedsDefaults()
    {
        Session.Open(null, "wait 0.1");
        Assert.True(Host.Get("tutorialPermission").activeSelf);
        Assert.Equal(2, Preferences.Instance.FirstTime);
        Assert.Equal(100, PlayerPrefs.GetInt("shape1"));
        Assert.Equal(100, PlayerPrefs.GetInt("Gaurd1"));
        Assert.Equal(0, PlayerPrefs.GetInt("shape2"));
    }
}
