/*
 * Shows one button per level and, when Locked is set, disables those beyond the stored unlocked
 * count, then loads the scene for the chosen level. PlayLevel records the level in GameManager
 * with SessionStatus 1 so the level scene's LevelManager uses it instead of its debug start level.
 * A purchase flag on GameManager, polled in Update, unlocks all ten levels and refreshes the
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class LevelSelect : MonoBehaviour
{
    public GameObject Load_Screen;
    [Header("Level Buttons")]
    public List<Button> LevelButtons = new List<Button>();
    /// <summary>
    /// When false, every button stays enabled whatever the stored level.
    /// </summary>
    public bool Locked;
    AsyncOperation async;
    public Slider FillBar;
    
    void Start()
    {
        FillBar.value = 0;
        LevelStatus();

        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(2);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "LevelSelection", "ShowInterstitial", 1);
        }

    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }
        if (async != null)
        {
            // Only snaps the bar to full near the end of the load.
            if (async.progress >= 0.9f)
            {
                FillBar.value = 1;
            }
        }
        // Checked each frame; clearing the flag first makes the unlock run once.
        if (GameManager.Instance.unlockLevel) {

            GameManager.Instance.unlockLevel = false;
            Preferences.Instance.Level = 10;
            LevelStatus();
        }

    }

    private void LevelStatus()
    {
        for(int i =0; i < LevelButtons.Count; i++)
        {
            // Level counts unlocked levels, so button i (level i + 1) is open while i < Level;
            // e.g. Level 3 opens the first three. The first child is shown only on open buttons.
            if(i >= Preferences.Instance.Level && Locked)
            {
                LevelButtons[i].interactable = false;
                LevelButtons[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                LevelButtons[i].interactable = true;
                LevelButtons[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    public void UnlockLevel()
    {
        // Starts the purchase of product 1; this script unlocks levels only when
        // GameManager.unlockLevel turns true.
        PurchaseController.Instance.BuyProduct(1);
        
    }

    public void PlayLevel(int level)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "LevelSelection", "PlayBtnClick", level);
        GameManager.Instance.CurrentLevel = level;
        Debug.Log("GameManager.Instance.CurrentLevel" + GameManager.Instance.CurrentLevel);
        GameManager.Instance.SessionStatus = 1;
        Load_Screen.SetActive(true);
        // The loading screen is shown before the coroutine starts the async load.
        StartCoroutine(LevelStart(level));
        
    }

    IEnumerator FillBarProccess(float time)
    {
        yield return new WaitForSeconds(time);
        FillBar.value = FillBar.value + 0.01f;
        if (FillBar.value <= 1)
        {
            StartCoroutine(FillBarProccess(time));
        }
    }

    IEnumerator LevelStart(int level)
    {
        // Level n loads build index n + 2, e.g. level 1 loads index 3; a value outside 1 to 10
        // matches no case and loads nothing, leaving the loading screen up.
        switch (level)
        {
            case 1:
                async = Application.LoadLevelAsync(3);
                yield return async;
                break;

            case 2:
                async = Application.LoadLevelAsync(4);
                yield return async;
                break;

            case 3:
                async = Application.LoadLevelAsync(5);
                yield return async;
                break;

            case 4:
                async = Application.LoadLevelAsync(6);
                yield return async;
                break;

            case 5:
                async = Application.LoadLevelAsync(7);
                yield return async;
                break;

            case 6:
                async = Application.LoadLevelAsync(8);
                yield return async;
                break;

            case 7:
                async = Application.LoadLevelAsync(9);
                yield return async;
                break;

            case 8:
                async = Application.LoadLevelAsync(10);
                yield return async;
                break;

            case 9:
                async = Application.LoadLevelAsync(11);
                yield return async;
                break;

            case 10:
                async = Application.LoadLevelAsync(12);
                yield return async;
                break;
        }
    }

    

    public void BackBtn()
    {
       
        // LoadScene finishes on a later frame, so the analytics event below still runs.
        SceneManager.LoadScene(0);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "LevelSelection", "BackBtnClick");
    }
}
