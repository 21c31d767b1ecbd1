/*
 * Runs a single level scene: it takes the level number and vehicle from GameManager and
 * BusSelection, places the player at that level's spawn point, shows the level's instructions with
 * time stopped, and for time-based levels counts the level time down once per second.
 * OnLevelCheck, called by the timer on time-out and public for other callers, plays a result sound
 * and two seconds later shows the complete, game-complete or failed dialogue, saves progress and
 * reports the leaderboard score. Retry, next level and main menu all go through LevelStart, which
 * advances the fill bar for a fixed wait before the async load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GooglePlayGames;
using GameAnalyticsSDK;

public class LevelManager : MonoBehaviour
{
    //Code to make the LevelManager a Singleton
    private static LevelManager instance;
    /// <summary>
    /// Finds the scene's LevelManager on first access and caches it; returns null if none exists.
    /// </summary>
    public static LevelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LevelManager>();
            }
            return instance;
        }
    }
    /// <summary>
    /// When true, the player's children are vehicle variants and only the one matching
    /// BusSelection.vehcileNumber is shown and moved.
    /// </summary>
    public bool usingBusSelection;
    //Main player object
    [Header("Main Player",order = 1)]
    public GameObject PlayerMain;
    //UI elements of the game
    [Header("Game Dialogues")]
    public Game_Dialogues Game_Elements;
    //SFX elemets of the game
    [Header("SFX Objects")]
    public SFX_Objects SFX_Elements;
    //Array of game levels
    [Header("Game Levels")]
    public Level_Data[] Levels;
    //Current level
    private int Current = 0;
    //Debug Values
    [Header("Debug Values")]
    [Range(1, 10)]
    public int StartLevel = 1;
    /// <summary>
    /// In Awake, VehicalNo replaces the chosen vehicle number when SessionStatus is not 1, as
    /// StartLevel does for the level.
    /// </summary>
    [Range(1, 5)]
    public int VehicalNo = 1;
    //Condition to enable time counter
    bool isTimerEnabled;
    //Reference to player
    GameObject player;
    //Level Time
    public float LevelTime;
    //number of objectives to be destroyed
    public int Objectives = 0;
    //Async scene loading operation
    AsyncOperation async;
    //Referece to audio source
    private AudioSource[] allAudioSource;

    void Awake()
    {
        // Signs in to Play Games and ignores the result; the leaderboard calls check the sign-in
        // state themselves.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => { });
        // Subscribed on every Awake and removed in OnDestroy, so only this scene's LevelManager pays.
        ConsoliAds.onRewardedVideoAdCompletedEvent += OnRewardedVideoAdCompleted;

        // LevelSelect.PlayLevel and NextLevel set SessionStatus to 1; any other value means the
        // scene started directly, so the debug values apply. Current is 1-based and every Levels
        // lookup subtracts one.
        if (GameManager.Instance.SessionStatus != 1)
        {
            GameManager.Instance.CurrentLevel = StartLevel;
            BusSelection.vehcileNumber = VehicalNo;
        }
        Current = GameManager.Instance.CurrentLevel;
    }

    void Start()
    {
        //Reset the game status 
        Game_Elements.FillBar.value = 0;
        // Null means neither won nor lost; GameTimer and OnLevelCheck compare it with "Loose".
        GameManager.Instance.GameStatus = null;
        /*
         * If the level is time based Start the game time and also start the onLevelStrat method 
         * ^After spawning the player and instantiating the game level
         */
        if (Levels[Current - 1].isTimeBased)
        {
            isTimerEnabled = true;
            Game_Elements.Timer.SetActive(true);
            
        }
        else
        {
            isTimerEnabled = false;
            Game_Elements.Timer.SetActive(false);
            
        }
        // Spawn and level objects are set before the instruction dialogue stops time; Invoke
        // timers follow scaled time, so the countdown holds while timeScale stays 0 until
        // HideInstruction.
        SpawnPlayer();
        ActivateLevel();
        ShowInstruction();
        if (isTimerEnabled)
        {
            InvokeRepeating("GameTimer", 0, 1f);
            
        }
        //on level start hide banner add
        ConsoliAds.Instance.HideBanner();
    }

    void Update()
    {
        
        if(async != null)
        {
            // Only snaps the bar to full; the steady rise comes from FillBarProccess.
            if (async.progress >= 0.9f)
            {
                Game_Elements.FillBar.value = 1;
            }
        }

    }

    private void SpawnPlayer()
    {
        if (usingBusSelection)
        {
            // Hides every vehicle child, then shows and places only the one at vehcileNumber - 1,
            // so child order must follow the vehicle numbering.
            for(int i =0; i < PlayerMain.transform.childCount; i++)
            {
                PlayerMain.transform.GetChild(i).gameObject.SetActive(false);
            }
            PlayerMain.transform.GetChild(BusSelection.vehcileNumber -1).gameObject.SetActive(true);
            PlayerMain.transform.GetChild(BusSelection.vehcileNumber - 1).position = Levels[Current - 1].SpawnPoint.position;
            PlayerMain.transform.GetChild(BusSelection.vehcileNumber - 1).rotation = Levels[Current - 1].SpawnPoint.rotation;

        }
        else
        {
            PlayerMain.transform.position = Levels[Current - 1].SpawnPoint.position;
            PlayerMain.transform.rotation = Levels[Current - 1].SpawnPoint.rotation;

        }
    }
    
    private void ActivateLevel()
    {
        // Copies the level's objective count and time into the working fields that GameTimer and
        // other callers change.
        for (int i = 0; i < Levels.Length; i++)
        {
            Levels[i].LevelObject.SetActive(false);
        }
        Levels[Current - 1].LevelObject.SetActive(true);
        Objectives = Levels[Current - 1].Objective;
        LevelTime = Levels[Current - 1].LevelTime;
        
    }

    public void ShowInstruction()
    {
        // Both pauses stay until HideInstruction, ResumeGame or LevelStart resets them.
        AudioListener.pause = true;
        ShowDialogue("Instructions");
        Time.timeScale = 0;

    }

    public void HideInstruction()
    {
        AudioListener.pause = false;
        Time.timeScale = 1;
        Game_Elements.Dialogue.SetActive(false);
    }

    private void GameTimer()
    {
        // Counts down only while time remains, the level is not lost and objectives are left, so a
        // won level freezes the clock. Example: LevelTime 75 shows "01:15"; from 15 down the text
        // turns red and the countdown sound starts.
        if (LevelTime >= 0 && GameManager.Instance.GameStatus != "Loose" && Objectives > 0)
        {
            LevelTime--;
        }
        int minutes = (int)LevelTime / 60;
        int seconds = (int)LevelTime % 60;
        Game_Elements.Timer_txt.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        if (LevelTime <= 15 && LevelTime > 0)
        {
            Game_Elements.Timer_txt.color = Color.red;
            SFX_Elements.CoundDownSFX.SetActive(true);
            
        }
        else if (LevelTime == 0 && GameManager.Instance.GameStatus != "Loose" && Objectives > 0)
        {
            // From LevelTime 1 the tick decrements to 0 and lands here; later ticks skip the
            // decrement because the status is now "Loose".
            GameManager.Instance.GameStatus = "Loose";
            SFX_Elements.CoundDownSFX.SetActive(false);
            
            OnLevelCheck();
        }

    }

   
    public void OnLevelCheck()
    {

        // Objectives are checked first; with neither condition met nothing happens, so it can be
        // called after every change.
        if (Objectives <= 0)
        {
            SFX_Elements.Background_SFX.SetActive(false);
            // Every AudioSource is disabled and then FXAudioSource is re-enabled, so the result
            // clip plays alone.
            StopAllSounds();
            SFX_Elements.FXAudioSource.PlayOneShot(SFX_Elements.LevelCompleteSFX);
            StartCoroutine(OnLevelStatus());
            
        }
        else if (GameManager.Instance.GameStatus == "Loose")
        {
            
            SFX_Elements.Background_SFX.SetActive(false);
            StopAllSounds();
            SFX_Elements.FXAudioSource.PlayOneShot(SFX_Elements.LevelFailedSFX);
            StartCoroutine(OnLevelStatus());
            
        }
    }

    private IEnumerator OnLevelStatus()
    {
        yield return new WaitForSeconds(2f);
        // CancelInvoke stops the repeating GameTimer before the dialogue appears and time is
        // frozen.
        CancelInvoke();
        SFX_Elements.CoundDownSFX.SetActive(false);
        
        if (GameManager.Instance.GameStatus == "Loose")
        {
            ShowDialogue("LevelFailed");
            
            ShowAds(3);
           
        }
        else
        {
            // Runs before the score report, so the leaderboard receives the level value already
            // raised.
            UpdateLevel();//if the level is loose not update the incr the level score
                          //Update LeaderBorad 
            OnAddScoreToLeaderBorad();
            if (Current == Levels.Length)
            {
                ShowDialogue("GameComplete");
            }
            else
            {
                ShowDialogue("LevelComplete");
            }
            ShowAds(4);
            

        }
        Time.timeScale = 0;
        
    }

    private void UpdateLevel()
    {
        // Progress advances only when finishing the highest unlocked level that is not the last;
        // e.g. with 10 levels, finishing level 3 while Level is 3 raises it to 4, and replaying
        // level 2 changes nothing.
        if (Current == Preferences.Instance.Level && Current < Levels.Length)
        {
            Preferences.Instance.Level++;
            
        }
    }

    /// <summary>
    /// The analytics event is sent even with ads removed; only the interstitial depends on
    /// RemoveAds.
    /// </summary>
    private void ShowAds(int sequence)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "Interstitial", sequence);
        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(sequence);
        }
    }

    public void ShowRewardedAds(int sequence)
    {
        
            
            // Shows the video only when ConsoliAds reports it ready; the coin reward is paid by
            // OnRewardedVideoAdCompleted.
            if (ConsoliAds.Instance.IsRewardedVideoAvailable(sequence))
            {
                ConsoliAds.Instance.ShowRewardedVideo(sequence);
            }
            else
            {
                Debug.Log("no rewared video avalable");
            }
        
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "rewarded", sequence);
    }

    public void PauseGame()
    {
        //Pause the Game and Show pause dialogue
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "PauseBtnClick", GameManager.Instance.CurrentLevel);
        ShowDialogue("Pause");
        ShowAds(2);
        Time.timeScale = 0;
        AudioListener.pause = true;
        
    }

    public void ResumeGame()
    {
        //unpause the play and hide the pause dialogue
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "ResumeBtnClick", GameManager.Instance.CurrentLevel);
        Game_Elements.Dialogue.SetActive(false);
        Time.timeScale = 1;
        AudioListener.pause = false;
        
    }

    public void RetryLevel()
    {
        /* On Retry button click reload the current game level
         */

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "RestartBtnClick", GameManager.Instance.CurrentLevel);
        Game_Elements.LoadingScreen.SetActive(true);
        // Reloads the current scene; the new LevelManager reads the level again from GameManager
        // in Awake.
        StartCoroutine(LevelStart(Application.loadedLevel));
      
    }

    public void NextLevel()
    {
        /* On Next Button click Goto the next cuurent level with number of players level
         * Whrere the Current level shold not be greater than total number of levels
         */
        if (Current != Levels.Length)
        {
            // Raising CurrentLevel and setting SessionStatus to 1 makes the reloaded scene's Awake
            // take the next level instead of StartLevel; on the last level the button does
            // nothing.
            GameManager.Instance.CurrentLevel++;
            GameManager.Instance.SessionStatus = 1;

            Game_Elements.LoadingScreen.SetActive(true);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "NextBtnClick", GameManager.Instance.CurrentLevel);
            StartCoroutine(LevelStart(Application.loadedLevel));
        }
        
    }

    public void MainMenu()
    {
        //Get back to MainMenu scene
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "GamePlay", "MainMenuBtnClick");
        Game_Elements.LoadingScreen.SetActive(true);
        StartCoroutine(LevelStart(1));
    }

    IEnumerator FillBarProccess(float time)
    {
        yield return new WaitForSeconds(time);
        // Each step waits, adds 0.01 and starts itself again while the value is at most 1.
        Game_Elements.FillBar.value = Game_Elements.FillBar.value + 0.01f;
        if (Game_Elements.FillBar.value <= 1)
        {
            StartCoroutine(FillBarProccess(time));
        }
    }

    IEnumerator LevelStart(int levelNo)
    {
        // The dialogs that offer these loads stop time, and the waits below run on scaled time.
        Time.timeScale = 1;
        // With ads the load waits 8 s at 0.1 s steps, without them 4 s at 0.05 s steps, so on a 0
        // to 1 slider both reach about 0.8 before LoadLevelAsync.
        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(6);
            
            StartCoroutine(FillBarProccess(0.1f));
            yield return new WaitForSeconds(8);
        }
        else
        {
            StartCoroutine(FillBarProccess(0.05f));
            yield return new WaitForSeconds(4);
        }
        async = Application.LoadLevelAsync(levelNo);
        yield return async;
        
    }

    private void StopAllSounds()
    {
        
        // Searches all active AudioSources on each call; disabling stops the background loops as
        // well.
        allAudioSource = FindObjectsOfType<AudioSource>();
        for(int i=0; i < allAudioSource.Length; i++)
        {
           
            allAudioSource[i].enabled = false;
        }
        SFX_Elements.FXAudioSource.enabled = true;
    }

    private void ShowDialogue(string DialougeName)
    {
        //hide all the elements initialy
        Game_Elements.Next_Btn.SetActive(false);
        // Everything is hidden first so each case enables only its own set; an unknown name leaves
        // just the Dialogue frame with its old text.
        Game_Elements.Menu_Btn.SetActive(false);
        Game_Elements.Restart_Btn.SetActive(false);
        Game_Elements.Resume_Btn.SetActive(false);
        Game_Elements.CloseBtn.SetActive(false);
        Game_Elements.LevelComplete.SetActive(false);
        Game_Elements.GameComplete.SetActive(false);
        Game_Elements.Pause.SetActive(false);
        Game_Elements.Instruction.SetActive(false);
        Game_Elements.LevelFailed.SetActive(false);
        Game_Elements.Dialogue.SetActive(false);

        //Show the Elements from Accordingly
        switch (DialougeName)
        {
            case "LevelComplete":
                Game_Elements.Next_Btn.SetActive(true);
                Game_Elements.Menu_Btn.SetActive(true);
                Game_Elements.Restart_Btn.SetActive(true);
                Game_Elements.LevelComplete.SetActive(true);
                Game_Elements.Dialouge_Text.text = Game_Elements.LevelComplete_Text;
                break;
            case "GameComplete":
                Game_Elements.Menu_Btn.SetActive(true);
                Game_Elements.Restart_Btn.SetActive(true);
                Game_Elements.GameComplete.SetActive(true);
                Game_Elements.Dialouge_Text.text = Game_Elements.GameComplete_Text;
                break;
            case "LevelFailed":
                Game_Elements.Menu_Btn.SetActive(true);
                Game_Elements.Restart_Btn.SetActive(true);
                Game_Elements.LevelFailed.SetActive(true);
                Game_Elements.Dialouge_Text.text = Game_Elements.LevelFailed_Text;
                break;
            case "Pause":
                Game_Elements.Menu_Btn.SetActive(true);
                Game_Elements.Restart_Btn.SetActive(true);
                Game_Elements.Resume_Btn.SetActive(true);
                Game_Elements.Pause.SetActive(true);
                Game_Elements.Dialouge_Text.text = Game_Elements.Pause_Text;
                break;
            case "Instructions":
                Game_Elements.CloseBtn.SetActive(true);
                Game_Elements.Instruction.SetActive(true);
                // Instruction text comes from the current level's data; the other dialogues use
                // fixed strings from Game_Elements.
                Game_Elements.Dialouge_Text.text = Levels[Current - 1].Instruction;
                break;
        }

        //Show the dialogue
        Game_Elements.Dialogue.SetActive(true);
    }

    public void OnShowLeaderBoard()
    {
        // Opens only with network access; the cast relies on Awake having activated Play Games as
        // the social platform.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GameManager.Instance.leaderBoardID);
        }
    }

    public void OnAddScoreToLeaderBorad()
    {
        // Needs network access and a signed-in user; a failed report is only logged.
        if (Application.internetReachability != NetworkReachability.NotReachable && Social.localUser.authenticated)
        {
            // Reports the highest unlocked level as the score.
            Social.ReportScore(Preferences.Instance.Level, GameManager.Instance.leaderBoardID, (bool success) =>
            {
                if (!success)
                {
                    Debug.Log("Update Score Fail");
                }
            });
        }
    }

    void OnRewardedVideoAdCompleted()
    {
        // Each completed rewarded video adds 10 coins.
        Preferences.Instance.Coins += 10;
    }

    void OnDestroy()
    {
        // Removing the handler keeps the static event from calling a destroyed manager after the
        // scene changes.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= OnRewardedVideoAdCompleted;
    }

}
