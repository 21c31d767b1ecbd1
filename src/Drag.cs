using UnityEngine;

//Contlolling One Object While Dragging On Screen
// To be attached to the corresponding gameobject

[RequireComponent(typeof(BoxCollider))]

public class Drag : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public Transform DragObject;
    private Rigidbody2D rigid;
    public bool draging;
    public bool isDrag = true;
    void Start()
    {
        // DragObject must hold a Rigidbody2D.
        rigid = DragObject.GetComponent<Rigidbody2D>();
    }

    public event System.Action ActionDownEvent;
    public event System.Action ActionMoveEvent;
    public event System.Action ActionUpEvent;

    void FixedUpdate()
    {
        float xSpeed = Input.GetAxis("Mouse X");
        float ySpeed = Input.GetAxis("Mouse Y");

    }
    void OnMouseDown()
    {
        isDrag = true;

        // Keeps the grab point under the finger so the object does not jump to the touch position.
        offset = DragObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

        if (ActionDownEvent != null)
        {
            ActionDownEvent();
        }
    }

    void OnMouseDrag() // while object is draging
    {
        // Clearing isDrag from outside cancels an active drag on the next drag event.
        if (!isDrag)
        {
            OnMouseUp();
            return;
        }

        else
        {

            Vector3 currentScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

            //convert current screen point to world point and add offset in Desktop
            Vector3 currentPosition = Camera.main.ScreenToWorldPoint(currentScreenPoint) + offset;


            Vector3 updatedPosition = new Vector3(currentPosition.x, currentPosition.y, DragObject.transform.position.z);



            //set it to your target transform
            DragObject.transform.position = updatedPosition;
            // Keeps the dragged object inside the playfield: x within ±14.5, y from -16.41 to 27.
            DragObject.transform.position = new Vector3(Mathf.Clamp(DragObject.transform.position.x, -14.5f, 14.5f),
  Mathf.Clamp(DragObject.transform.position.y, -16.41f, 27f), DragObject.transform.position.z);



            draging = true;  // flag, to chechk if object is darging
            if (ActionMoveEvent != null)
            {
                ActionMoveEvent();
            }

        }
    }

    void OnMouseUp()// event calls, when object leave mouse button, and drag is over

    {
        Cursor.visible = true; // enable mouse cursor
        draging = false;
        if (ActionUpEvent != null)
        {
            ActionUpEvent();
        }
    }

}
