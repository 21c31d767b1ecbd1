using UnityEngine;

public class MoveBg : MonoBehaviour {

	// Update is called once per frame
	void Update () {

        // Scrolls down at 15 units per second regardless of frame rate.
        transform.Translate(0, -15 * Time.deltaTime, 0);
	}
}
