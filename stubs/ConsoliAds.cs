// Stand-in for the ConsoliAds ad network SDK.
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    static ConsoliAds instance;
    public static ConsoliAds Instance => instance ??= new ConsoliAds();
    public static event System.Action onRewardedVideoAdCompletedEvent;

    public string supportEmail = "support@example.com";
    public string productName = "Example";
    public string bundleVersion = "1.0";
    public string platform = "Android";

    readonly HashSet<int> loaded = new HashSet<int>();

    public void ShowInterstitial(int placement) => Debug.Log($"[ConsoliAds] ShowInterstitial({placement})");
    public void HideBanner() => Debug.Log("[ConsoliAds] HideBanner()");

    public void LoadRewarded(int placement)
    {
        loaded.Add(placement);
        Debug.Log($"[ConsoliAds] LoadRewarded({placement})");
    }

    public bool IsRewardedVideoAvailable(int placement)
    {
        bool available = loaded.Contains(placement);
        Debug.Log($"[ConsoliAds] IsRewardedVideoAvailable({placement}) = {available}");
        return available;
    }

    /// <summary>A loaded placement plays at once and must be loaded again; one not loaded does nothing.</summary>
    public void ShowRewardedVideo(int placement)
    {
        bool played = loaded.Remove(placement);
        Debug.Log($"[ConsoliAds] ShowRewardedVideo({placement}){(played ? "" : " not loaded")}");
        if (played) onRewardedVideoAdCompletedEvent?.Invoke();
    }

    public string MoreFunURL()
    {
        Debug.Log("[ConsoliAds] MoreFunURL()");
        return "https://play.google.com/store/apps/developer?id=Example";
    }

    public string RateUsURL()
    {
        Debug.Log("[ConsoliAds] RateUsURL()");
        return "https://play.google.com/store/apps/details?id=com.example.balloon";
    }
}
