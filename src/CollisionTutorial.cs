/*
 * Tutorial step that counts collision events raised by CheckColloionScript.OnCollided and
 * completes once the count reaches collisionCount. TutorialManager calls CheckIfHappening every
 * frame while this step is current. On completion it advances the tutorial and starts a short
 * slow-motion coroutine, which then sets IsStart on the CheckBallonCollision found at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class CollisionTutorial : Tutorial
{
    /// <summary>
    /// Collisions needed. With 3, the step completes on the first frame after the third OnCollided.
    /// </summary>
    public int collisionCount;
    private int currentCollisions;
    private Drag playerObj;
    private float timer;
    CheckBallonCollision collisionScript;
    private void OnEnable()
    {
        CheckColloionScript.OnCollided += OnCollided;
    }

    void Start()
    {
        playerObj = FindObjectOfType<Drag>();
        collisionScript = FindObjectOfType<CheckBallonCollision>();
    }


    private void OnDisable()
    {
        CheckColloionScript.OnCollided -= OnCollided;
    }

    public override void CheckIfHappening()
    {
        if (playerObj.draging)
        {
            Time.timeScale = 1f;
        }

        // The completed flag stops a second completion, since CompleteTutorial marks this step
        // done.
        if(currentCollisions >= collisionCount && !completed)
        {
            TutorialManager.Instance.CompleteTutorial();
            StartCoroutine(SlowmotionEffect());
        }
    }


    void OnCollided()
    {
        currentCollisions++;
    }

    IEnumerator SlowmotionEffect()
    {
        // Real-time waits keep these delays unaffected by the 0.4 time scale set below.
        yield return new WaitForSecondsRealtime(.1f);
        Time.timeScale = 0.4f;

        yield return new WaitForSecondsRealtime(1f);

        Time.timeScale = 1;
        collisionScript.IsStart = true;

    }


}
