/*
 * Shows each instruction string for two seconds while a fill bar grows every 0.1 s, then loads
 * build index 1 two seconds after the last one; Start only begins this when the stored first-time
 * flag is 1, otherwise StartDisclaimer must be called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AssetsLoadingScript : MonoBehaviour
{
    public string[] Instructions;
    public Text ShowText;
    int i;
    public Image FillBar;
    public float incrementvalue;

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("IsFirsttime", 0) == 1)
        {
            StartCoroutine(Start_Disclaimer());
        }
    }

    public void StartDisclaimer()
    {
        StartCoroutine(Start_Disclaimer());
    }

    IEnumerator Start_Disclaimer()
    {
        yield return new WaitForSeconds(1f);
        StartLoading();
        yield return new WaitForSeconds(5f);
    }

    public void StartLoading()
    {
        FillBar.fillAmount = 0f;
        // Example: 3 instructions give 3*2*10 = 60 steps, so each 0.1 s tick adds 1/60 and the bar
        // fills in the 6 s the texts take.
        incrementvalue = Instructions.Length * 2 * 10;
        incrementvalue = 1 / incrementvalue;
        StartCoroutine(waitforchange());
        InvokeRepeating("barset", 0.1f, 0.1f);
    }

    public void barset()
    {
        FillBar.fillAmount += incrementvalue;
    }

    IEnumerator waitforchange()
    {
        ShowText.text = Instructions[i];
        // Each run shows one entry and starts a fresh coroutine for the next until i reaches the
        // array length.
        i++;
       
        yield return new WaitForSeconds(2f);
        if (i < Instructions.Length)
            StartCoroutine(waitforchange());
        else
        {
            yield return new WaitForSeconds(2f);
            Application.LoadLevel(1);
        }




    }
}
