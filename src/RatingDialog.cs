/*
 * Decides at each Start whether to show the rate-us dialog, using two PlayerPrefs values: a play
 * counter and the player's last answer. The counter is reset to zero while GameManager.IsGameStart
 * is false, then raised by one on every Start. The dialog appears when the counter reaches 10
 * after "rate", 3 after "later" (also the default when no answer is stored), or 6 after "no", and
 * showing it resets the counter. eventHandler stores the button's answer and reports it to
 * GameAnalytics.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class RatingDialog : MonoBehaviour {

	public const string PREF_RATING_RESPONSE = "RATING_RESPONSE";
	public const string PREF_NO_OF_TIMES_PLAYED = "NO_OF_TIMES_PLAYED";
	public const int RATING_RESPONSE_RATEUS = 1;
	public const int RATING_RESPONSE_LATER = 2;
	public const int RATING_RESPONSE_NO = 3;
	 
	 public GameObject RateUsDilog;
	// Use this for initialization
	void Start () {
		 
		HideDilaog();
		// Example with the answer "later": the first Start resets the counter to 0 and counts 1,
		// the next Starts count 2 and 3, and the third shows the dialog and resets the counter to
		// 0.
		if(!GameManager.Instance.IsGameStart)
		{
			GameManager.Instance.IsGameStart=true;
			PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
		}
		int nNoOfTimesPlayed = PlayerPrefs.GetInt(PREF_NO_OF_TIMES_PLAYED, 0);
		nNoOfTimesPlayed++;
		PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, nNoOfTimesPlayed);

		{
				// Each branch needs an exact count, so a counter that passes its value without
				// matching keeps rising and does not show.
				if (PlayerPrefs.GetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_LATER) == RATING_RESPONSE_RATEUS
						&& (nNoOfTimesPlayed == 10)) {

				showDilaog();
				PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
				}
			  else if (PlayerPrefs.GetInt(PREF_RATING_RESPONSE,
					RATING_RESPONSE_LATER) == RATING_RESPONSE_LATER
					&& nNoOfTimesPlayed == 3) {
				showDilaog();
				PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
			    }
			   else if (PlayerPrefs.GetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_LATER) == RATING_RESPONSE_NO
					&& nNoOfTimesPlayed == 6) {
				showDilaog();
				PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
			   }
			 
		}

	}
	void showDilaog()
	{
		RateUsDilog.SetActive(true);

	}
	void HideDilaog()
	{
		RateUsDilog.SetActive(false);

	}

	/// <summary>
	/// btnTag must be exactly "no", "yes" or "later". Any other tag does nothing and leaves the
	/// dialog open.
	/// </summary>
	public void eventHandler(string btnTag)
	{
		switch (btnTag)
		{
			case "no":
						GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "RateUsBtnClick","NoBtnClick");
						PlayerPrefs.SetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_NO);
						HideDilaog();
						// Saying no also opens a prefilled feedback mail.
						SendMail();
						break;
			case "yes": 
						GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "RateUsBtnClick","YesBtnClick");
						PlayerPrefs.SetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_RATEUS);
						Application.OpenURL(ConsoliAds.Instance.RateUsURL());
						HideDilaog();
						break;
			case "later":
						GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "MainMenu", "RateUsBtnClick","LaterBtnClick");
						PlayerPrefs.SetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_LATER);
						HideDilaog();
						break;

		}
	}
	public void SendMail()
	{
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Undefined, "SendMail");

		string email 		 = ConsoliAds.Instance.supportEmail;
		// The subject joins product name, bundle version and platform with '|' before escaping.
		string subject 		 =  MyEscapeURL("Feedback :"+ ConsoliAds.Instance.productName + '|' + ConsoliAds.Instance.bundleVersion + '|' + ConsoliAds.Instance.platform);
		string body 		 =  MyEscapeURL(string.Empty);
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}
	public void OnRaetUsYesClcik()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bubblegame");
	}

	/// <summary>
	/// EscapeURL writes spaces as '+', which is swapped for %20 so that spaces read correctly in
	/// the mailto subject.
	/// </summary>
	private string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}

 
}
