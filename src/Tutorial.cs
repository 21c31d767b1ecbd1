/*
 * Base tutorial step that adds itself to TutorialManager in Awake. On each frame it is current, it
 * moves the shared indicator to indicatorPosition, or hides the indicator when hasIndicator is
 * false. Subclasses override CheckIfHappening to detect completion and usually call this base
 * version too.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public int order;
    public string explanation;
    public Transform indicatorPosition;
    public bool hasIndicator;

    [HideInInspector] public bool completed = false;

    void Awake()
    {
        /*In order to access tutorials in a list*/
        TutorialManager.Instance.tutorials.Add(this);
    }

    public virtual void CheckIfHappening()
    {
        if (hasIndicator)
        {
            TutorialManager.Instance.indicator.gameObject.SetActive(true);
            TutorialManager.Instance.indicator.position = indicatorPosition.position;
        }
        else
        {
            TutorialManager.Instance.indicator.gameObject.SetActive(false);
        }
    }
}
