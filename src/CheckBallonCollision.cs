/*
 * Runs the player balloon's side of a round. It counts a per-frame score, ends the run when the
 * balloon hits a Hurdle-tagged collider, and shows the game-over panel after a slowed one-second
 * delay. While the run is over, Update drives a ten-step countdown ring and sends the player back
 * to scene 0 once the ring fills, unless a rewarded video has revived them. The ConsoliAds
 * completion event, subscribed in OnEnable, undoes the game-over state so scoring resumes. isOver,
 * IsReveive and isDone are the shared flags that Update, the collision handler and the reward
 * callback read and write.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SceneManagement;
using AudienceNetwork;
using GameAnalyticsSDK;
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]

public class CheckBallonCollision : MonoBehaviour
{


    /// <summary>
    /// Game-over panel, slid in to local x 300 when the run ends and out to -912 on revive.
    /// </summary>
    public GameObject GameOver;
    public Text DiamondText;
    public Text finalScore;
    public Text finalDiamand;

    public Text scoreText;
    /// <summary>
    /// Counts frames, not points: Update adds one each frame while IsStart is true and isOver is
    /// false.
    /// </summary>
    int score = 0;
    public bool isOver = false;
    public GameObject guard;
    public GameObject ballonAnim;
    public Sprite[] shapesImg;
    public Sprite[] guardsImg;
    public SpriteRenderer guardImg;
    public GameObject continueBtn;
    public GameObject ReviveCollider;
    /// <summary>
    /// Set by a completed rewarded video; once true, a full countdown ring no longer reloads scene
    /// 0.
    /// </summary>
    public bool IsReveive=false;
    public CircleCollider2D colliderMain;
    public CircleCollider2D colliderEffector;

    #region FbADs variable

    [Header("FbADs Start:")]

    private NativeAd nativeAd;

    [Header("Text:")]
    public Text advertiserName;
    public Text socialContext;
    public Text body;
    public Text sponsored;
    public Text status;

    [Header("Images:")]
    public GameObject mediaView;
    public GameObject iconImage;


    [Header("Buttons:")]
    public Button callToActionButton;

    [Header("Ad Choices:")]
    [SerializeField]
    private AdChoices adChoices;

    #endregion

    #region Panals
    public GameObject panel;
    public GameObject storeTutorial;
    #endregion
    /// <summary>
    /// Latches true just before scene 0 loads, so Update stops running the countdown branch.
    /// </summary>
    bool isDone=false;
    #region Virable for countdown
    public Image circlImg;
    public Text counttext;
    /// <summary>
    /// Whole seconds shown on the countdown; waitforCounting lowers it by one per ring cycle and
    /// stops at zero.
    /// </summary>
    int count = 10;
    bool countcall=false;
    #endregion
    /// <summary>
    /// Gate for scoring; nothing in this class sets it, so scoring stays off until it is set from
    /// outside.
    /// </summary>
    public bool IsStart = false;
    /// <summary>
    /// Paired with the removal in OnDisable so a disabled balloon gets no reward callbacks.
    /// </summary>
    void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
    }
    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;

    }
    public void ShowREwardVideo()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "LevelFaild", "RewardedVideoBtnClcik");
        // Index 6 is the same one loaded in Start, polled in waitForOverpanal and reloaded after
        // completion.
        ConsoliAds.Instance.ShowRewardedVideo(6);
    }
    /// <summary>
    /// Reverses what OnCollisionEnter2D did. The panel and continue button are hidden and the
    /// sprite, collider and guard return. isOver goes back to false so Update resumes scoring. The
    /// panel is deactivated in the same frame its slide-out tween starts.
    /// </summary>
    public void onRewardedVideoCompleted()
    {


        ReviveCollider.SetActive(false);
        continueBtn.SetActive(false);
        iTween.MoveTo(GameOver, iTween.Hash("x", -912f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeOutElastic));
        GameOver.SetActive(false);
        IsReveive = true;
        isOver = false;
        guard.SetActive(true);
        this.transform.GetComponent<SpriteRenderer>().enabled = true;
        this.transform.GetComponent<CircleCollider2D>().enabled = true;
        ballonAnim.SetActive(false);
        // Reloads index 6 so waitForOverpanal can find a video available after a later game over.
        ConsoliAds.Instance.LoadRewarded(6);
    }
    void Start()
    {
        // Interstitial 3 is skipped when the saved RemoveAds flag is non-zero.
        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
        // Selected shape and guard are 1-based, so selectedShape 1 maps to shapesImg[0]; a value
        // of 0 or one above the array length throws.
        this.GetComponent<SpriteRenderer>().sprite = shapesImg[GameManager.Instance.selectedShape - 1];
        guardImg.sprite = guardsImg[GameManager.Instance.selectedGuard - 1];
        // Any guard after the first (selectedGuard 2 or more) widens both colliders, with the
        // effector kept 0.2 larger than the main one.
        if (GameManager.Instance.selectedGuard - 1 > 0)
        {
            colliderMain.radius = 4.0f;
            colliderEffector.radius = 4.2f;

        }
        ConsoliAds.Instance.LoadRewarded(6);

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        Debug.Log(other.collider.name);
        // Only Hurdle-tagged colliders end the run; any other collision is only logged.
        if (other.collider.tag == "Hurdle")
        {
            Shaker.Instance.StartShake();
            isOver = true;
            Debug.Log("Game End");
            // The final score is this run's per-frame score; the saved coin balance goes into
            // finalDiamand.
            finalScore.text = score.ToString();
            finalDiamand.text = Preferences.Instance.Coins.ToString();
            // Hiding the guard, sprite and collider and activating ballonAnim swaps the balloon
            // for its animation; onRewardedVideoCompleted switches these back.
            guard.SetActive(false);
            this.transform.GetComponent<SpriteRenderer>().enabled = false;
            this.transform.GetComponent<CircleCollider2D>().enabled = false;
            ballonAnim.SetActive(true);
            
            if (Preferences.Instance.RemoveAds == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(5);
            }
            
            // At half speed, the one-second wait in waitForOverpanal lasts about two real seconds.
            Time.timeScale = 0.5f;
            StartCoroutine(waitForOverpanal());
        }
    }
    /// <summary>
    /// Any trigger carrying a DropingScript is told to drop; triggers without one are ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<DropingScript>() != null)
        {
            other.gameObject.GetComponent<DropingScript>().dropObject();
        }
    }
    /// <summary>
    /// After the slowed wait, it restores normal time and offers continue only if rewarded video 6
    /// is ready. It then shows and slides in the panel.
    /// </summary>
    IEnumerator waitForOverpanal()
    {
        yield return new WaitForSeconds(1);
        Time.timeScale = 1;
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(6))
        {

            continueBtn.SetActive(true);
        }

        GameOver.SetActive(true);
        ReviveCollider.SetActive(true);
        iTween.MoveTo(GameOver, iTween.Hash("x", 300f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeOutElastic));
        // storeTutorial appears once the saved balance reaches 20 coins.
        if (Preferences.Instance.Coins >= 20)
        {
            storeTutorial.SetActive(true);
        }

    }
    public void LoadStore()
    {
        // Loads build index 13 directly, so reordering scenes in the build settings changes where
        // this goes.
        SceneManager.LoadScene(13);

    }
    void Update()
    {
        if (IsStart == true)
        {
            if (isOver == false)
            {
                // Score rises with frame rate: at 60 frames per second, a ten-second run scores
                // about 600.
                score++;
                scoreText.text = score.ToString();
                DiamondText.text = Preferences.Instance.Coins.ToString();
            }
           
        }
        // Countdown branch; isDone stops it once the reload has been requested.
        if (isDone==false)
        {
            if (isOver == true)
            {
                counttext.text = count.ToString();
                // countcall makes the analytics event and the waitforCounting chain start only
                // once, even across a revive and a second hit.
                if (countcall == false)
                {
                    if (GameManager.Instance.IsFreeMode)
                    {
                        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "GamePlay", "FreeMode", "GameOver");
                    }
                    else
                    {
                        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "GamePlay", "ChallangeMode", "GameOver", GameManager.Instance.CurrentLevel);
                    }
                    countcall = true;

                    StartCoroutine(waitforCounting());
                }
                // At about 0.1 fill per cycle, the ring reaches 1.0 after roughly ten cycles,
                // matching count's start of 10; a revived run never takes this exit.
                if (circlImg.fillAmount >= 1.0 && IsReveive==false)
                {
                    isDone = true;
                    Application.LoadLevel(0);
                }
            }

        }

    }

    /// <summary>
    /// One cycle is twenty waits of 0.05 scaled seconds, each adding 0.005 to the ring. So a cycle
    /// adds 0.1 over about one second, and then count drops by one. Unity clamps fillAmount at 1,
    /// so extra cycles leave a full ring full.
    /// </summary>
    IEnumerator waitforCounting()
    {
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;
        yield return new WaitForSeconds(0.05f);
        circlImg.fillAmount += .005f;

        if (count > 0)
        {
            count--;
        }
        counttext.text = count.ToString();
        // Each cycle starts a fresh coroutine instead of looping, so the chain continues until the
        // object is disabled or destroyed or the scene changes.
        StartCoroutine(waitforCounting());
    }

    public void Restart()
    {
        // Time scale is reset first because a game over can leave it at 0.5 and a boost at 3, and
        // the value carries over a scene load.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }
    public void HomeBtn()
    {
        // Unlike Restart, this leaves Time.timeScale as it is.
        Application.LoadLevel(0);
    }
    public void OnShowLeaderBoard()
    {
        // Skipped when the device reports no network; the cast expects Google Play Games to be the
        // active social platform.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GameManager.Instance.leaderBoardID);
        }
    }

    public void OnAddScoreToLeaderBorad()
    {
        // Reports only when online and signed in; failures are logged and successes ignored.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (Social.localUser.authenticated)
            {
                // Reports the per-frame score of this run, not the saved coin balance.
                Social.ReportScore(score, GameManager.Instance.leaderBoardID, (bool success) =>
                {
                    if (success)
                    {

                    }
                    else
                    {
                        Debug.Log("Update Score Fail");
                    }

                });


            }
        }
        return;


    }
}
