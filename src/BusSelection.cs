/*
 * Lets the player step through a ring of vehicles, shows the matching specs panel, buys locked
 * ones with stored coins and loads the gameplay scene for an owned one. Ownership is kept in
 * PlayerPrefs under "Vehicle" plus a 1-based number, with 1 meaning owned, and Start marks vehicle
 * 1 owned each time. The static vehcileNumber carries the choice into the level scene, where
 * LevelManager reads it. Update keeps the main camera trailing the selected vehicle and drives the
 * loading bar once an async load exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class BusSelection : MonoBehaviour
{

    public GameObject[] buses;
    public GameObject[] specs;
    public int[] prices;
    public GameObject lockImage;
    public GameObject buyButton;
    public Text totalEarning;
    public Text price;
    /// <summary>
    /// Static so it outlives the scene; LeftFun and RightFun set it to activeObjectIdx + 1.
    /// </summary>
    public static int vehcileNumber;
    public int activeObjectIdx = 0;
    public Vector3 cameraOffset;
    public GameObject leftButton;
    public GameObject RightButton;
    public GameObject PlayBtn;
    public GameObject loading;
    private AsyncOperation async;
    public Slider FillBar;

    // Update is called once per frame
    void Update()
    {
        //Go back on Android back button
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel(1);

        }

        if (async != null)
        {
            FillBar.value = (async.progress);

            // Progress from 0.9 upward is shown as a full bar.
            if (async.progress >= 0.9f)
            {
                FillBar.value = 1f;


            }
        }
        // Each frame moves the camera 5*deltaTime of the way toward a point 15 units back along
        // its own forward axis from the selected vehicle, plus cameraOffset, so switching vehicles
        // glides rather than jumps.
        Camera.main.gameObject.transform.position = Vector3.Lerp(Camera.main.gameObject.transform.position, buses[activeObjectIdx].transform.position + -Camera.main.gameObject.transform.forward * 15 + cameraOffset, Time.deltaTime* 5f);
        Camera.main.transform.rotation = buses[activeObjectIdx].transform.rotation;
    }

    void Start()
    {
        vehcileNumber = 1;
        PlayerPrefs.SetInt("Vehicle1", 1);
        SetLock();
        FillBar.value = 0f;

        if (Preferences.Instance.RemoveAds == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "VehicalSelection", "ShowInterstitial",1);
        }

    }

    void SetLock()
    {
        // An unset key reads as 0, so never-bought vehicles take the locked branch; any other
        // value changes only the coin text.
        if (PlayerPrefs.GetInt("Vehicle" + vehcileNumber) == 1)
        {
            lockImage.SetActive(false);
            buyButton.SetActive(false);
            PlayBtn.SetActive(true);
            price.text = "Owned";
        }
        else if (PlayerPrefs.GetInt("Vehicle" + vehcileNumber) == 0)
        {
            // prices is indexed by vehicle number minus one, so it needs one entry per bus.
            price.text = "" + prices[vehcileNumber - 1];
            lockImage.SetActive(true);
            buyButton.SetActive(true);
            PlayBtn.SetActive(false);

        }
        totalEarning.text = "" + Preferences.Instance.Coins;
    }

    void SetSpecsAndGUn()
    {
        // The loop runs over buses.Length, so specs must be at least that long.
        for (int i = 0; i < buses.Length; i++)
        {
            specs[i].SetActive(false);
        }

        specs[vehcileNumber - 1].SetActive(true);

    }

    public void BackButton()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void BuyButton()
    {
        // Needs enough coins and an unowned vehicle; coins are deducted before the key is set, and
        // SetLock then shows "Owned" and the new total.
        if (Preferences.Instance.Coins >= prices[vehcileNumber - 1] && PlayerPrefs.GetInt("Vehicle" + vehcileNumber) == 0)
        {
            buyButton.SetActive(false);
            Preferences.Instance.Coins -= prices[vehcileNumber - 1];
            PlayerPrefs.SetInt("Vehicle" + vehcileNumber, 1);
            SetLock();
        }
        else
        {
            Debug.Log("yOU DON HAVE ENOUGH  CASH");
        }
    }

    public void SelectVehicle()
    {
        if (PlayerPrefs.GetInt("Vehicle" + vehcileNumber) == 1)
        {
            loading.SetActive(true);
            StartCoroutine(LevelStart());
        }
        else
        {
            Debug.Log("Please puy the Bus first");
        }
    }

    IEnumerator LevelStart()
    {
       
        // Kept in the field so Update can copy its progress into the fill bar.
        async = Application.LoadLevelAsync(4);
        yield return async;

    }

    public void LeftFun()
    {
        activeObjectIdx--;

        // Wraps from the first vehicle to the last; RightFun wraps the other way, e.g. with 4
        // buses index 3 stepping right becomes 0, vehicle number 1.
        if (activeObjectIdx == -1)
        {
            activeObjectIdx = buses.Length - 1;
        }
        vehcileNumber = activeObjectIdx + 1;
        SetLock();
        SetSpecsAndGUn();
    }

    public void RightFun()
    {
        activeObjectIdx++;

        if (activeObjectIdx == buses.Length)
        {
            activeObjectIdx = 0;
        }
        vehcileNumber = activeObjectIdx + 1;
        SetLock();
        SetSpecsAndGUn();
    }
}
