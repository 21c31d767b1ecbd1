/*
 * Sets the main camera's aspect ratio to 0.5625, a 9:16 portrait shape, on start.
 */
using UnityEngine;

public class SetResulation : MonoBehaviour {

	void Start () {
        Camera.main.aspect = 0.5625f;
    }
}
