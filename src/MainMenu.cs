/*
 * Sets up the main menu: signs in to Play Games, resets time and audio, writes default shape and
 * guard values to PlayerPrefs on first run, shows an interstitial unless ads are removed, and
 * sends buttons to scenes, store purchases, links and the leaderboard. The tutorial runs on the
 * stored FirstTime counter: Update turns 1 into 2 and asks permission, TutorialYes at 2 shows the
 * shield, schedules the hand panel and moves to 3, TutorialNo sets 100, and Start reacts to 7 and
 * 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using GooglePlayGames;
using GameAnalyticsSDK;

public class MainMenu : MonoBehaviour
{
    [Header("UI Panels")]
    public GameObject ExitDialog;
    public GameObject tutorialPanal,tutorialPanal2;
    public GameObject tutorialShield;
    public GameObject tutorialPermission;

    void Start()
    {
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => { });
        Debug.LogError("prefe0" + Preferences.Instance.FirstTime);

        // At 7 the second tutorial panel shows once, because the value moves to 8; at 2 only the
        // shield appears again.
        if (Preferences.Instance.FirstTime == 7)
        {
            Debug.LogError("Strt");
            tutorialPanal2.SetActive(true);
            Preferences.Instance.FirstTime++;
        }
        else if (Preferences.Instance.FirstTime == 2)
        {
            tutorialShield.SetActive(true);
        }

        else
        {
            tutorialShield.SetActive(false);
        }

        Application.targetFrameRate = 60;
        // The level scene's pause dialogue pauses the listener, and its menu path only resets
        // timeScale, so both are restored here.
        Time.timeScale = 1;
        AudioListener.pause = false;

        setMyeriables();


        //on menu activation Hide Banner
        ConsoliAds.Instance.HideBanner();

        if(Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(0);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "ShowInterstitial",0);
        }
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "MainMenu");
    }

    void EnabelTutorial()
    {
        tutorialPanal.SetActive(true);
    }

    void ShowHandTutrial()
    {
        Debug.Log("Here EnableTutorial");
        // Runs only at 2; raising the counter afterwards keeps a second call from repeating it.
        if (Preferences.Instance.FirstTime == 2)
        {

            tutorialShield.SetActive(true);
            // Invoke follows scaled time, which Start keeps at 1, so the panel appears after two
            // real seconds.
            Invoke("EnabelTutorial", 2f);
            Preferences.Instance.FirstTime++;

        }
        else
        {
            tutorialShield.SetActive(false);
        }
    }


    void Update()
    {
        // Raising the counter before opening the panel makes the permission prompt appear on one
        // frame only.
        if (Preferences.Instance.FirstTime == 1)
        {
            Preferences.Instance.FirstTime += 1;
            tutorialPermission.SetActive(true);
        }

        //exit game 
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    //Play button clicked
    public void PlayBtn()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "PlayBtnClick");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "MainMenu");
        // Free mode goes to build index 2, while ChallangeBtn turns it off and goes to index 1.
        GameManager.Instance.IsFreeMode = true;
        SceneManager.LoadScene(2);
       
    }

    public void ChallangeBtn()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "MainMenu");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "ChallangeBtnClick");
        GameManager.Instance.IsFreeMode = false;
        SceneManager.LoadScene(1);

    }

    public void MoreFunBtn()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "MoreFunBtnClick");
        // The link comes from ConsoliAds at click time.
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
       
    }

    public void RemoveAdsUp()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "RemoveAdsBtnClick");
        // Starts the purchase of product 0 through PurchaseController.
        PurchaseController.Instance.BuyProduct(0);

    }

    public void RestorePurchases()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "RestorePurchaseBtnClick");
        PurchaseController.Instance.RestoreProduct();
    }

    public void OnStoreBtnClick()
    {
        SceneManager.LoadScene(13);
    }

    public void OnShowLeaderBoard()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "ShowLeaderBoardBtnClick");
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GameManager.Instance.leaderBoardID);
        }
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("http://www.studio.example/privacy-policy/");
    }
    public void TutorialYes()
    {
        tutorialPermission.SetActive(false);
        ShowHandTutrial();
    }
    public void TutorialNo()
    {
        tutorialPermission.SetActive(false);
        // 100 matches none of the tutorial checks, so no tutorial panel shows again.
        Preferences.Instance.FirstTime = 100;
    }
    public void setMyeriables()
    {
        // An unset key reads 0, so defaults are written only once; shape1 and Gaurd1 get 100 and
        // the rest 0.
        if (PlayerPrefs.GetInt("myVeribales") == 0)
        {
            PlayerPrefs.SetInt("myVeribales", 100);

            PlayerPrefs.SetInt("shape1", 100);
            PlayerPrefs.SetInt("shape2", 0);
            PlayerPrefs.SetInt("shape3", 0);
            PlayerPrefs.SetInt("shape4", 0);

            PlayerPrefs.SetInt("Gaurd1", 100);
            PlayerPrefs.SetInt("Gaurd2", 0);
            PlayerPrefs.SetInt("Gaurd3", 0);
            PlayerPrefs.SetInt("Gaurd4", 0);
        }

    }
}
