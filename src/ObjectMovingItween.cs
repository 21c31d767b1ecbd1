/*
 * On every enable, tweens this object linearly to local position (x, y) over time seconds. With
 * singleItween set it moves once; otherwise it ping-pongs between the start and the target.
 */
using UnityEngine;

public class ObjectMovingItween : MonoBehaviour {

    public float x,y,time;
    public bool  singleItween;
  void OnEnable() {
  if(singleItween) {
            iTween.MoveTo(this.gameObject, iTween.Hash("x", x,"y", y, "islocal", true, "time",time, "easetype", iTween.EaseType.linear));

        }
        else
        {
            iTween.MoveTo(this.gameObject, iTween.Hash("x", x,"y", y, "islocal", true, "time",time, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        }
                }
}
