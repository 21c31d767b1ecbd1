/*
 * On every enable, rotates this object linearly to local angle z over time seconds, repeating in a
 * loop.
 */
using UnityEngine;

public class ObjectRotatingItween : MonoBehaviour {


    public float z,time;

   void OnEnable() {
        iTween.RotateTo(this.gameObject, iTween.Hash("z", z, "islocal", true, "time", time, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
                }
}
