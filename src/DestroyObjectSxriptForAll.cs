/*
 * Destroys any object that collides with this object's 2D collider.
 */
using UnityEngine;

public class DestroyObjectSxriptForAll : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D colli)
    {
        Destroy(colli.gameObject);
    }
}
