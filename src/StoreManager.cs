/*
 * Store scene controller for buying and selecting player shapes and guards with coins, buying coin
 * packs through PurchaseController, and earning coins from rewarded videos. Ownership is kept in
 * the PlayerPrefs keys shape1 to shape4 and Gaurd1 to Gaurd4, where any value above zero means
 * owned. Start hides the lock overlay and enables the select button of each owned item, and a
 * purchase writes 100 to the item's key. Preferences.FirstTime drives a hand tutorial: a value of
 * 3 opens it, and guard, diamond and home clicks then move it from 4 to 7.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class StoreManager : MonoBehaviour {

    public Text Coins;
    /// <summary>
    /// Lock overlays for items 1 to 4 at indexes 0 to 3. An owned item's overlay is hidden.
    /// </summary>
    public GameObject[] Shapes;
    /// <summary>
    /// Select buttons parallel to Shapes. The first child of each button is its selected marker.
    /// </summary>
    public GameObject[] ShapeON;
    /// <summary>
    /// Guards and GuardON follow the same layout as Shapes and ShapeON.
    /// </summary>
    public GameObject[] Guards;
    public GameObject[] GuardON;
    public GameObject videoBtn;
    public GameObject tutorialPanal, tutorialPanal2, tutorialPanal3;
    public GameObject tutorialShield;

    private void OnEnable()
    {
        // Subscribed only while enabled, so video rewards stop once the store is left.
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
    }

    public void ShowREwardVideo()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "StoreScene", "RewardedVideoBtnClick");
        // Placement 7 is shared with LoadRewarded and with the availability check in Start.
        ConsoliAds.Instance.ShowRewardedVideo(7);

    }

    public void onRewardedVideoCompleted()
    {
        // Each completed video adds 10 coins and loads the next video for the same placement.
        Preferences.Instance.Coins += 10;
        ConsoliAds.Instance.LoadRewarded(7);
    }

	void Start () {

        ConsoliAds.Instance.LoadRewarded(7);
        // Shows an interstitial only when RemoveAds is 0. The remove-ads purchase sets it to 1.
        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        Debug.Log(Preferences.Instance.Shapes + "asdfasdfs");

        // Item keys are 1-based while the arrays are 0-based, hence i - 1. Keys that were never
        // written read as 0, so those items stay locked.
        for (int i = 1; i <= 4; i++)
        {
            if(PlayerPrefs.GetInt("shape"+i) > 0)
            {
                Shapes[i - 1].SetActive(false);
                ShapeON[i - 1].GetComponent<Button>().interactable = true;
            }
        }

        for (int i = 1; i <= 4; i++)
        {
            if (PlayerPrefs.GetInt("Gaurd" + i) > 0)
            {
                Guards[i - 1].SetActive(false);
                GuardON[i - 1].GetComponent<Button>().interactable = true;
            }
        }
   
        UpdateCoins();

        // Only this line ever turns the video button on, so the button stays hidden when no video
        // was ready at Start.
        if(ConsoliAds.Instance.IsRewardedVideoAvailable(7))
        {
            videoBtn.SetActive(true);
        }
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "StoreScene");
      }
	

    public void btnSelectedShap(int num)
    {
        // Clears every marker first so that only the chosen item shows one. num is 1-based; for
        // example, 2 marks ShapeON[1].
        for (int i = 1; i <= 4; i++)
        {
            ShapeON[i - 1].transform.GetChild(0).gameObject.SetActive(false);
        }
        // The selection is kept on GameManager only, not in PlayerPrefs.
        GameManager.Instance.selectedShape = num;
        Debug.Log("Here" + GameManager.Instance.selectedShape);       
        ShapeON[num - 1].transform.GetChild(0).gameObject.SetActive(true);
    }

    public void btnSelectedGuard(int num)
    {
        for (int i = 1; i <= 4; i++)
        {
            GuardON[i - 1].transform.GetChild(0).gameObject.SetActive(false);
        }
        GameManager.Instance.selectedGuard = num;
        Debug.Log("Here" + GameManager.Instance.selectedGuard);      
        GuardON[num - 1].transform.GetChild(0).gameObject.SetActive(true);
    }

    void UpdateCoins()
    {
        Coins.text = string.Empty + Preferences.Instance.Coins;
    }

    void Update()
    {
        // Checked every frame, but ShowHandTutrial moves FirstTime on to 4 at the first match, so
        // the tutorial opens only once.
        if(Preferences.Instance.FirstTime == 3)
        {
            ShowHandTutrial();
        }
        UpdateCoins();
    }

    public void HomeBtnClick()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "StoreScene");
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "StoreScene", "HomeBtnClick");
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    public void btnShap(int num)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "StoreScene", "BuyShapeBtnClick", num);
        // Fixed prices: item 2 costs 20, item 3 costs 30 and item 4 costs 40. Item 1 has no
        // branch; setMyeriables writes 100 for it. With 25 coins, buying item 2 leaves 5, and
        // buying item 3 does nothing.
        if (num == 2 && Preferences.Instance.Coins >= 20)
        {
            Preferences.Instance.Coins -= 20;
            PlayerPrefs.SetInt("shape" + num, 100);
            Shapes[num - 1].SetActive(false);
            UpdateCoins();
            ShapeON[num - 1].GetComponent<Button>().interactable = true;   
        }
        if (num == 3 && Preferences.Instance.Coins >= 30)
        {
            Preferences.Instance.Coins -= 30;
            PlayerPrefs.SetInt("shape" + num, 100);
            Shapes[num - 1].SetActive(false);
            ShapeON[num - 1].GetComponent<Button>().interactable = true;
            
            UpdateCoins();
        }
        if (num == 4 && Preferences.Instance.Coins >= 40)
        {
            Preferences.Instance.Coins -= 40;
            Shapes[num - 1].SetActive(false);
            PlayerPrefs.SetInt("shape" + num, 100);
            ShapeON[num - 1].GetComponent<Button>().interactable = true;
            
            UpdateCoins();
        }
    }
    /// <summary>
    /// Same prices and flow as btnShap, but writing the Gaurd keys.
    /// </summary>
    public void btnGuard(int num)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "StoreScene", "BuyGuardBtnClick", num);
        if (num == 2 && Preferences.Instance.Coins >= 20)
        {
            Preferences.Instance.Coins -= 20;
            PlayerPrefs.SetInt("Gaurd" + num, 100);
            Guards[num - 1].SetActive(false);
            UpdateCoins();
            GuardON[num - 1].GetComponent<Button>().interactable = true;
        }
        if (num == 3 && Preferences.Instance.Coins >= 30)
        {
            Preferences.Instance.Coins -= 30;
            PlayerPrefs.SetInt("Gaurd" + num, 100);
            Guards[num - 1].SetActive(false);
            GuardON[num - 1].GetComponent<Button>().interactable = true;
            UpdateCoins();
        }
        if (num == 4 && Preferences.Instance.Coins >= 40)
        {
            Preferences.Instance.Coins -= 40;
            Guards[num - 1].SetActive(false);
            PlayerPrefs.SetInt("Gaurd" + num, 100);
            GuardON[num - 1].GetComponent<Button>().interactable = true;
            UpdateCoins();
        }
    }

    public void BuyDiamonds(int item)
    {
        // item is passed unchanged to BuyProduct as an index into the plugin's product list, while
        // analytics records item - 1.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "StoreScene", "BuyDiamonds", item-1);
        PurchaseController.Instance.BuyProduct(item);
    }

    public void setMyeriables()
    {
        // myVeribales acts as a one-time flag. Once it is 100, later calls change nothing, so
        // bought items are kept.
        if (PlayerPrefs.GetInt("myVeribales") == 0) //if this runs for the first time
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

    private void ShowHandTutrial()
    {
        Debug.Log("Here EnableTutorialStore");
        if(Preferences.Instance.FirstTime == 3)
        {
            tutorialShield.SetActive(true);
            // Invoke waits in scaled time, so a lower timeScale would stretch this 2-second delay.
            Invoke("EnabelTutorial", 2);
            Preferences.Instance.FirstTime += 1;

        }
        else
        {
            tutorialShield.SetActive(false);
        }
    }

    private void EnabelTutorial()
    {
        tutorialPanal.SetActive(true);
        
    }

    /// <summary>
    /// Each step advances only from its own expected value (guard at 4, diamond at 5, home at 6),
    /// so clicks out of order are ignored.
    /// </summary>
    public void FirstTimeGuardClick()
    {
        if(Preferences.Instance.FirstTime == 4)
        {
            tutorialPanal.SetActive(false);
            tutorialPanal2.SetActive(true);
            Preferences.Instance.FirstTime += 1;
 
        }
    }

    public void FirstTimeDiamondClick()
    {
        if (Preferences.Instance.FirstTime == 5)
        {
            tutorialPanal2.SetActive(false);
            tutorialPanal3.SetActive(true);
            Preferences.Instance.FirstTime += 1;

        }
    }

    public void FirstTimeHomeClick()
    {
        if (Preferences.Instance.FirstTime == 6) 
        {
            tutorialPanal3.SetActive(false);
            Preferences.Instance.FirstTime += 1;
        }
    }


}
