/*
 * Reports the app's lifecycle to GameAnalytics as progression events: a start event at Start, a
 * completion event on quit, and a pair of events around each pause and resume.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class ReportAnalytics : MonoBehaviour {

    bool isGamePause = false;
    // Use this for initialization
    void Start () {

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "GameStart");
       
    }

    void OnApplicationPause(bool isPause)
    {

        // isGamePause ensures that a resume event is only sent after a recorded pause. An unpause
        // callback with no earlier pause sends nothing.
        if(isPause == true)
        {
            isGamePause = isPause;
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "GamePaused");
           
        }
        else if (isGamePause == true)
        {
            isGamePause = isPause;
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "GameResume");

        }
    }

    void OnApplicationQuit()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "GameQuit");

    }

}
