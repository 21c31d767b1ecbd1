using UnityEngine;

/// <summary>
/// Saved progress, each value kept in PlayerPrefs under its own key.
/// </summary>
public class Preferences
{
    private static Preferences instance;
    public static Preferences Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Preferences();
            }
            return instance;
        }
    }

    public int Coins
    {
        get { return PlayerPrefs.GetInt("Coins", 0); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    // Highest unlocked level, 1-based.
    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    // 1 once ads are removed.
    public int RemoveAds
    {
        get { return PlayerPrefs.GetInt("RemoveAds", 0); }
        set { PlayerPrefs.SetInt("RemoveAds", value); }
    }

    // Tutorial stage, 1 at first.
    public int FirstTime
    {
        get { return PlayerPrefs.GetInt("FirstTime", 1); }
        set { PlayerPrefs.SetInt("FirstTime", value); }
    }

    public int Shapes
    {
        get { return PlayerPrefs.GetInt("Shapes", 0); }
        set { PlayerPrefs.SetInt("Shapes", value); }
    }
}
