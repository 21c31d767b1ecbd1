/*
 * Tutorial step that slows the game to one-tenth speed at Start. It completes once the player has
 * spent movementTime seconds dragging, and it hides the indicator's first child sprite while a
 * drag is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
public class DragTutorial : Tutorial
{
    public float movementTime;
    private float timer;
    private Drag playerObj;


    private void Start()
    {
        playerObj = FindObjectOfType<Drag>();
        Time.timeScale = .1f;
    }

    public override void CheckIfHappening()
    {
        if (playerObj.draging)
        {
            Time.timeScale = 1f;
            TutorialManager.Instance.indicator.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            // Time only accumulates while dragging and is never reset, so pauses between drags do
            // not restart the count.
            timer += Time.deltaTime;
            if (timer >= movementTime && !completed)
            {
                TutorialManager.Instance.CompleteTutorial(playerObj);
            }
        }
        base.CheckIfHappening();
    }


}
