/*
 * Declares an empty component class named player with no behaviour.
 */
using UnityEngine;

public class player : MonoBehaviour {
}
