/*
 * Runs tutorial steps in order of their order field. Start picks the step with order 0, Update
 * calls the current step's CheckIfHappening each frame, and a step calls CompleteTutorial to mark
 * itself done and move to order + 1. Each new step shows its explanation and drops Time.timeScale
 * to 0.1 until the step sets it back. After the last order, a finish message is shown for three
 * seconds and then cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class TutorialManager : MonoBehaviour
{

    /// <summary>
    /// Filled by each Tutorial's Awake. Position in the list does not matter, because lookups go by
    /// order.
    /// </summary>
    public List<Tutorial> tutorials = new List<Tutorial>();
    public Text expText;
    public GameObject loading;
    public Transform indicator;
    private static TutorialManager _instance;
    private Tutorial currentTutorial;
    private bool IsComp = false;
    public int Current = 0;
    public static TutorialManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TutorialManager>();
            }
            if (_instance == null)
                Debug.LogError("No Tutorial Manager Instance In The Scene");
            return _instance;
        }
    }


    private void Start()
    {
        
        // Tutorials register in Awake, which runs before this Start, so the list is already
        // filled. A step with order 0 must exist.
        currentTutorial = GetTutorialByOrder(0);
        expText.text = currentTutorial.explanation;
        Current = 1;

    }


    private void Update()
    {
        if (currentTutorial)
        {
            currentTutorial.CheckIfHappening();
        }
    }

    public void CompleteTutorial()
    {
        Time.timeScale = 1f;
        currentTutorial.completed = true;
        // The order + 1 lookup means steps must be numbered without gaps from 0.
        SetNextTutorial(currentTutorial.order + 1);
    }
    /// <summary>
    /// This overload also stops the drag.
    /// </summary>
    public void CompleteTutorial(Drag drag)
    {
        drag.isDrag = false;
        Time.timeScale = 1f;
        currentTutorial.completed = true;
        SetNextTutorial(currentTutorial.order + 1);
    }

    public void SetNextTutorial(int currentOrder)
    {
        // if player has done all tutorials, finish.
        if (currentOrder > tutorials.Count - 1)
        {
            currentTutorial = null;
            CompleteAllTutorials();
            return;
        }

        currentTutorial = GetTutorialByOrder(currentOrder);
        if (currentTutorial == null)
            return;

        expText.text = currentTutorial.explanation;
        Time.timeScale = .1f;
    }

    public void CompleteAllTutorials()
    {
        // IsComp only becomes true after the three-second clear, so a repeat call within that
        // window shows the message again.
        if (!IsComp)
        {
            expText.text = "You are now good to go!";
        }
        StartCoroutine(CompleteT());
       
    }
    IEnumerator CompleteT()
    {
        // A scaled wait. timeScale is 1 here because CompleteTutorial set it before the finish
        // path.
        yield return new WaitForSeconds(3f);
        IsComp = true;
        expText.text = " ";
    }



    public Tutorial GetTutorialByOrder(int order)
    {
        for (int i = 0; i < tutorials.Count; i++)
        {
            if (tutorials[i].order == order)
            {
                return tutorials[i];
            }
        }
        return null;
    }
    private void UpdateLevel()
    {
       
    }
}
