/*
 * Spawns an endless column of level segments and matching backgrounds for the gameplay scene, and
 * ends challenge levels with a win sequence. Awake logs an analytics start, then either shows the
 * first-run tutorial with time paused or starts play through the collision script. Each frame,
 * Update maps the shared count to a segment array. Instasiatelevel then spawns the next segment
 * once the current one has dropped below -50 and advances count. The segment is picked by
 * randomdistinctValues, which avoids either of the two previous picks. In challenge mode, count
 * reaching 4 starts waitForWin.
 */
using System;
using System.Collections;
using UnityEngine;

public class CreatBg : MonoBehaviour {
    public GameObject[] Levels;
    public GameObject[] LevelsTree;
    public GameObject[] LevelsShapes;
    public GameObject[] LevelsFantasy;
    public Transform currentLevel;
    public Transform LastLevel;
    private int arrvalue;
    private int counter;
    public GameObject[] bgs;
    public float speed;
    /// <summary>
    /// Index of the last spawned background in bgs; it is incremented before each background spawn,
    /// so the first one uses bgs[BgCount + 1].
    /// </summary>
    public int BgCount;
    public Transform currentBg;
    public Transform lastBg;
    /// <summary>
    /// Selects the segment set in Update: 1 to 3 the mode's own set, 4 a win or Levels, 5 to 10
    /// LevelsTree, 11 to 16 LevelsShapes, 17 to 22 LevelsFantasy, 23 to 28 Levels.
    /// </summary>
    public int count = 2;
    public GameObject GameWinPanal;
    public GameObject helpPanal;
    public GameObject tutorialText;
    private int Current;
    public GameObject tutrialManager;
    private CheckBallonCollision collisionScript;
    private int randomVal = 1;
    /// <summary>
    /// Rolling window of recent segment picks; only indices 0 to 8 are ever used.
    /// </summary>
    private int[] check = new int[1000];
    /// <summary>
    /// Next slot of check to fill; it stays between 2 and 8.
    /// </summary>
    private int n = 2;
    private bool isWin;

    void Awake() {
        collisionScript = FindObjectOfType<CheckBallonCollision>();
        Current = GameManager.Instance.CurrentLevel;
        // Free mode on the first entry of the session logs a free-mode start, then decides whether
        // the tutorial is needed.
        if (GameManager.Instance.IsFreeMode && GameManager.Instance.isFirstTime) {
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "GamePlay", "FreeMode");
            if (PlayerPrefs.GetInt("IsFirstTime", 0) == 0) {
                PlayerPrefs.SetInt("IsFirstTime", 1);
                tutrialManager.SetActive(true);
                helpPanal.SetActive(true);
                // Gameplay stays paused until the tutorial is dismissed; the stored IsFirstTime
                // preference limits this to the first free-mode run on the device.
                Time.timeScale = 0;
            } else {
                collisionScript.IsStart = true;
            }
            GameManager.Instance.isFirstTime = false;
        } else {
            if (GameManager.Instance.IsFreeMode)
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "GamePlay", "FreeMode");
            else
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "GamePlay", "ChallangeMode", Current);
            if (tutrialManager != null)
                tutrialManager.SetActive(false);
            Time.timeScale = 1;
            collisionScript.IsStart = true;
        }
    }

    void Start() {
        // Random.Range with int bounds returns 0 to 5. Indices 0 and 1 seed the previous picks
        // that the first randomdistinctValues call must avoid; check[2] is overwritten by that
        // call.
        check[n] = UnityEngine.Random.Range(0, 6);
        check[n - 1] = UnityEngine.Random.Range(0, 6);
        check[n - 2] = UnityEngine.Random.Range(0, 6);
    }

    public void DisableHelp(GameObject obj) {
        // Replaces the full pause from Awake with a tenth of normal speed and slides the tutorial
        // text to local x 0.
        Time.timeScale = 0.1f;
        iTween.MoveTo(tutorialText, iTween.Hash("x", 0f, "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.linear));
        obj.SetActive(false);
    }

    public void Instasiatelevel(GameObject[] levelType, bool IsBg) {
        // A new segment is spawned only after the current one has scrolled below -50; it is placed
        // 198 units higher.
        if (currentLevel.position.y < -50) {
            randomdistinctValues();
            counter = randomVal;
            Debug.LogError("Counter Value:" + counter);
            // counter is between 0 and 5, so every array passed in needs at least six segments.
            GameObject segment = Instantiate(levelType[counter], currentLevel.position + new Vector3(0, 198, 0), currentLevel.rotation);
            LastLevel = currentLevel;
            currentLevel = segment.transform;
            count++;
            if (IsBg) {
                // BgCount += 1 yields the incremented value, so bgs needs an entry at every index
                // BgCount reaches.
                GameObject background = Instantiate(bgs[BgCount += 1], currentBg.position + new Vector3(0, 1192.315f, 0), currentBg.rotation);
                lastBg = currentBg;
                currentBg = background.transform;
            }
        }
        if (LastLevel != null) {
            // Only the single previous segment is tracked, and it is destroyed once it falls below
            // -140.
            if (LastLevel.position.y < -140) {
                Destroy(LastLevel.gameObject);
            }
        }
        // At count 28 the background index restarts, and after the spawn at 28 count wraps to 1,
        // so the segment-set cycle repeats.
        if (count == 28) {
            BgCount = 0;
        }
        if (count == 29) {
            count = 1;
        }
    }
    void UpdateLevel () {
        if (Current == Preferences.Instance.Level)
        {
            // The next level is unlocked only after finishing the highest unlocked one, up to 11.
            // For example, Current 3 with Level 3 gives Level 4, while replaying level 2 with
            // Level 4 changes nothing.
            if (Current < 11)
                Preferences.Instance.Level += 1;
        }
    }
    void Update() {
        Debug.Log("GameManager.Instance.CurrentLevel" + GameManager.Instance.CurrentLevel);
        if (count < 5) {
            if (count == 4) {
                // In challenge mode reaching count 4 ends the level instead of spawning more.
                // Update keeps calling this while count stays 4, so the win starts only once.
                if (GameManager.Instance.CurrentLevel > 0 && !GameManager.Instance.IsFreeMode) { 
                    if (!isWin) {
                        isWin = true;
                        StartCoroutine(waitForWin());
                        Debug.LogError("Here Challange 1");
                    }
                } else {
                    Instasiatelevel(Levels, true);
                }
            } else {
                // With count 1 to 3, challenge mode picks the set from CurrentLevel 1 to 10, and
                // free mode uses Levels.
                if (!GameManager.Instance.IsFreeMode) {
                    if (GameManager.Instance.CurrentLevel == 1) {
                        Instasiatelevel(LevelsFantasy, false);
                    } else if (GameManager.Instance.CurrentLevel == 2) {
                        Instasiatelevel(LevelsTree, false);
                    } else if (GameManager.Instance.CurrentLevel == 3) {
                        Instasiatelevel(Levels, false);
                    } else if (GameManager.Instance.CurrentLevel == 4) {
                        Instasiatelevel(LevelsFantasy, false);
                    } else if (GameManager.Instance.CurrentLevel == 5) {
                        Instasiatelevel(Levels, false);
                    } else if (GameManager.Instance.CurrentLevel == 6) {
                        Instasiatelevel(LevelsShapes, false);
                    } else if (GameManager.Instance.CurrentLevel == 7) {
                        Instasiatelevel(LevelsFantasy, false);
                    } else if (GameManager.Instance.CurrentLevel == 8) {
                        Instasiatelevel(Levels, false);
                    } else if (GameManager.Instance.CurrentLevel == 9) {
                        Instasiatelevel(Levels, false);
                    } else if (GameManager.Instance.CurrentLevel == 10) {
                        Instasiatelevel(Levels, false);
                    }

                } else {
                    Instasiatelevel(Levels, false);
                }
            }
        } else if (count < 11 && count >= 5) {
            // Each block of six counts uses one set, and its last count also spawns a background.
            // For example, count 10 spawns a LevelsTree segment plus the next background.
            if (count == 10) {
                Instasiatelevel(LevelsTree, true);
            } else {
                Instasiatelevel(LevelsTree, false);
            }
        } else if (count < 17 && count >= 11) {
            if (count == 16) {
                Instasiatelevel(LevelsShapes, true);
            } else {
                Instasiatelevel(LevelsShapes, false);
            }
        } else if (count < 23 && count >= 17) {
            if (count == 22) {
                Instasiatelevel(LevelsFantasy, true);
            } else {
                Instasiatelevel(LevelsFantasy, false);
            }
        } else if (count < 29 && count >= 23) {
            if (count == 28) {
                Instasiatelevel(Levels, true);
            } else {
                Instasiatelevel(Levels, false);
            }
        } 
    }
    IEnumerator waitForWin () {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "GamePlay", "ChallangeMode", Current);
        // WaitForSeconds runs on scaled time, so the 18 and 3 second delays stretch whenever
        // timeScale is below 1.
        yield return new WaitForSeconds(18f);
        UpdateLevel();
        iTween.MoveTo(GameWinPanal, iTween.Hash("y", -28f, "islocal", true, "time", 2f, "easetype", iTween.EaseType.linear));
        if (Preferences.Instance.RemoveAds == 0) {
            ConsoliAds.Instance.ShowInterstitial(4);
        }
        yield return new WaitForSeconds(3f);
        // Freezes the game once the win panel has slid in.
        Time.timeScale = 0;
    }
    public void randomdistinctValues() {
        // Redraws until the value differs from both previous picks. For example, with check[0]=3
        // and check[1]=5 at n=2, draws of 3 or 5 are rejected.
        do {
            check[n] = UnityEngine.Random.Range(0, 6);
        } while (check[n] == check[n - 1] || check[n] == check[n - 2]);
        randomVal = check[n];
        Debug.Log("randomVal" + randomVal);
        Debug.Log("UpdatedCheckArrayValue: " + check[n] + " At Index: " + n);
        n++;
        // After seven picks the window restarts at index 2 and carries the last two picks, so the
        // no-repeat rule holds across the reset.
        if (n == 9) {
            n = 2;
            check[n - 1] = check[8];
            check[n - 2] = check[7];
        }
    }
}
