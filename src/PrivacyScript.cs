using UnityEngine;
using UnityEngine.UI;

public class PrivacyScript : MonoBehaviour
{
    //When Assigned Privacy Policy Link, please be aware:
    //1) The Link have to means we are visit the studio's own site only;
    //2) The Link have to use end by / as we want to visit that.

    public string PrivacyPolicyLink;
    private string TempPrivacyPolicyLink = "http://www.studio-site.example/privacy-policy/";

    private void Start()
    {
        //When Privacy Policy Link ( PrivacyPolicyLink ), is not assigned value by user, then:
        //Use default Policy Link ( TempPrivacyPolicyLink ), which we have prepared;
        //This maybe needed, because We do not want any null or other unwanted error.
        if (PrivacyPolicyLink == string.Empty)
        {
            PrivacyPolicyLink = TempPrivacyPolicyLink;
        }
    }
    /*-----Show Privacy Policy Site, when Privacy Policy Button is Clicked------*/
    public void PrivacyPolicy()
    {
        //Actual Action of Privacy Policy Button
        Application.OpenURL(PrivacyPolicyLink);
    }

}
