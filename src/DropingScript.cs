/*
 * Launches the assigned rock sideways with a 10-unit impulse, leftward when IsRight is set and
 * rightward otherwise. It also gives the rock gravity so it falls.
 */
using UnityEngine;

public class DropingScript : MonoBehaviour {

    public Rigidbody2D rock;
    public bool IsRight;
    public void dropObject () {
        if (IsRight) {
            rock.AddForce(Vector3.left * 10f, ForceMode2D.Impulse);
        } else {
            rock.AddForce(Vector3.right * 10f, ForceMode2D.Impulse);
        }
        rock.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1f;
        // The rock is removed after 7 seconds.
        DestroyObject(rock.gameObject, 7);
    }
}
