/*
 * When this object collides with a Hurdle-tagged collider that has a Rigidbody2D, gives that body
 * a gravity scale of 1 so it falls. When run as a coroutine, waitforDestroy removes this object
 * after the given seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HurdleCollionScript : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag == "Hurdle")
        {
            if (other.collider.gameObject.GetComponent<Rigidbody2D>() != null)
                other.collider.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
    }

    IEnumerator waitforDestroy (float time) {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }
}
