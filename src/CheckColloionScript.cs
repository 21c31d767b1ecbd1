/*
 * Handles the player object's contacts with obstacles and pickups. Update records the per-frame
 * movement in PositionDif, and the collision handlers multiply it by 30 to launch struck hurdles.
 * 2D hits fire the static OnCollided event. They then either blow apart HurdleBlast groups, start
 * a timed speed boost that raises Time.timeScale to 3 and changes the player's layer, or award a
 * coin. waitForChangeLayerSpeedUp undoes the boost when it ends.
 */
using UnityEngine;
using System.Collections;

public class CheckColloionScript : MonoBehaviour
{
    /// <summary>
    /// Displacement over the last frame; multiplied by 30 it becomes a launch velocity along the
    /// object's recent movement.
    /// </summary>
    public Vector3 PositionDif;
    Vector3 lastpos;
    public delegate void Collided();
    /// <summary>
    /// Static, so subscribers hear collisions from every instance; it fires on every 2D contact,
    /// before any tag check.
    /// </summary>
    public static event Collided OnCollided;
    GameObject player;
    public GameObject coinAnim;
    public GameObject boostUpTxt;
	/// <summary>
	/// Set true on a boost pickup and never reset in this class.
	/// </summary>
	public static bool IsFirstTime=false;
    public ParticleSystem collidePartical;
    public AudioSource collideSound;
    void OnEnable()
    {
        // The Player-tagged object is looked up on each enable; the boost code changes its layer.
        player = GameObject.FindGameObjectWithTag("Player");
    }
    void Update()
    {
       
        PositionDif = transform.position - lastpos;
        lastpos = transform.position;
    }
    void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Hurdle")
        {
            // Only hurdles with a 3D Rigidbody react: kinematic is switched off so physics takes
            // over, then the velocity is set.
            if (other.collider.gameObject.GetComponent<Rigidbody>() != null)
            {
                other.collider.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                other.collider.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                other.collider.gameObject.GetComponent<Rigidbody>().velocity = PositionDif * 30;
            }
        }
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        collidePartical.Play();
        if(OnCollided!=null)
        {
            OnCollided();
        }
        if (other.collider.tag == "Hurdle" || other.collider.tag == "HurdleBlast")
        {
            if (other.collider.tag == "HurdleBlast")
            {
                // Children are collected before the first child is activated, so a Rigidbody2D on
                // a child that was inactive is not pushed.
                Rigidbody2D[] childs= other.transform.parent.transform.GetComponentsInChildren<Rigidbody2D>();
                other.transform.parent.transform.GetChild(0).gameObject.SetActive(true);
                Shaker.Instance.StartShake();
                Debug.Log("childSize"+childs.Length);
                for (int i = 0; i < childs.Length; i++)
                {
                    // Each piece gets an impulse along the line from this object to the piece, so
                    // farther pieces get a larger push, and is destroyed 0.1 s later.
                    childs[i].AddForce(childs[i].transform.position - transform.position,ForceMode2D.Impulse);
                    DestroyObject(childs[i].gameObject,.1f);
                }
            }
            // Removing the tween scripts and the iTween component stops them from moving or
            // rotating the struck hurdle's parent.
            if (other.transform.parent.transform.GetComponent<ObjectMovingItween>() != null)
            {
                Destroy(other.transform.parent.transform.GetComponent<iTween>());
                Destroy(other.transform.parent.transform.GetComponent<ObjectMovingItween>());
            }
            if (other.transform.parent.transform.GetComponent<ObjectRotatingItween>() != null)
            {
                Destroy(other.transform.parent.transform.GetComponent<iTween>());
                Destroy(other.transform.parent.transform.GetComponent<ObjectRotatingItween>());
            }
            if (other.collider.gameObject.GetComponent<Rigidbody2D>() != null)
            {
                // Gravity is turned on and the hurdle takes this object's last-frame movement
                // times 30. For a move of (0.1, 0.2), that gives a velocity of (3, 6).
                other.collider.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
                other.collider.gameObject.GetComponent<Rigidbody2D>().velocity = PositionDif * 30;
            }
        }
        else if(other.collider.tag== "BoostUpSpeed")
        {
           iTween.MoveTo(boostUpTxt, iTween.Hash("x", 100f, "islocal", true, "time", 1.5f, "easetype", iTween.EaseType.linear));
            // MoveTextBoost slides the text back out after 3 scaled seconds, about 1 real second
            // once timeScale is 3.
            Invoke("MoveTextBoost", 3);
            IsFirstTime=true;
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            GameObject.Find("Ballon").transform.GetChild(0).gameObject.SetActive(true);
            // The player moves to layer 5 for the boost; waitForChangeLayerSpeedUp restores layer
            // 11.
            player.layer = 5;
            StartCoroutine(waitForChangeLayerSpeedUp());
            Time.timeScale = 3;
            Destroy(other.gameObject);
        }
        else if (other.gameObject.tag =="CoinsUp")
        {
            coinAnim.SetActive(true);
            // The coin is added 0.65 s into the animation, which is hidden after 2 s.
            StartCoroutine(waitforCoins());
            StartCoroutine(waitforDiamondUp());
            Destroy(other.gameObject);
        }

    }
    IEnumerator waitforDiamondUp()
    {
        yield return new WaitForSeconds(2f);
        coinAnim.SetActive(false);
    }
    IEnumerator waitforCoins()
    {
        yield return new WaitForSeconds(.65f);
        Preferences.Instance.Coins++;
    }
    /// <summary>
    /// These waits use scaled time: with timeScale at 3, the first ten seconds pass in about 3.3
    /// real seconds. The Ballon child then blinks before normal speed and layer 11 return.
    /// </summary>
    IEnumerator waitForChangeLayerSpeedUp()
    {
        yield return new WaitForSeconds(10f);

        GameObject.Find("Ballon").transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(.5f);
        GameObject.Find("Ballon").transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        GameObject.Find("Ballon").transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(.5f);
        GameObject.Find("Ballon").transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        Time.timeScale = 1;
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
         GameObject.Find("Ballon").transform.GetChild(0).gameObject.SetActive(false);
        player.layer = 11;
    }
    void MoveTextBoost()
    {
        iTween.MoveTo(boostUpTxt, iTween.Hash("x", 1000f, "islocal", true, "time", 1f, "easetype", iTween.EaseType.linear));
    }
}
