using UnityEngine;

/// <summary>
/// Shakes the first child around its starting local position; the Jump button also starts a shake.
/// </summary>
public class Shaker : MonoBehaviour
{
    //Shake Singleton
    private static Shaker _instance;

    // Duration peroid of time for this shake effect to last
    public float shakeDuration;

    // How many times per second to make shake happen
    public float shakeSpeed;

    // How intense is the shake effect
    public float shakeAmount;

   private float time;
    private float amount;
    private bool startShake = false;

    private Vector3 shakeVelocity;
    private Vector3 basePosition;
    Transform camTransform;

    public static Shaker Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(Shaker)) as Shaker;
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Needs at least one child. The base position is read once, so the shake always eases back
        // to this spot.
        camTransform = transform.GetChild(0); // Assuming our camera is the first child
        basePosition = camTransform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Jump"))
        {
            StartShake();            
        }

        ShakeActual();
    }

    ////Imitating an earthquake
    private void ShakeActual()
    {
        if (startShake == true)
        {          
            time = time - Time.deltaTime;
            amount = amount - 0.02f;
            // On the frame time runs out the camera still moves toward a random target, and it
            // eases back from the next frame on.
            if (time <= 0f)
            {
                startShake = false;
                time = 0;
                amount = shakeAmount;
            }

            // Set the target to moving around our original positon by a random sphere multiplied by the shakeAmount
            var targetPosition = basePosition + Random.insideUnitSphere * shakeAmount;
                // smoothTime is shakeSpeed × deltaTime: shakeSpeed 2 at 60 fps gives about 0.033
                // s. A larger shakeSpeed makes the camera lag more.
                camTransform.transform.localPosition = Vector3.SmoothDamp(camTransform.transform.localPosition, targetPosition, ref shakeVelocity, shakeSpeed * Time.deltaTime);
        }
        else
        {
            camTransform.transform.localPosition = Vector3.SmoothDamp(camTransform.transform.localPosition, basePosition, ref shakeVelocity, shakeSpeed * Time.deltaTime);
        }
    }

    //Start the shake
    public void StartShake()
    {
        // Calling again during a shake restarts the full duration.
        startShake = true;
        time = shakeDuration;
        amount = shakeAmount;  
    }
}
