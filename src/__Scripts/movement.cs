/*
 * Turns touch, keyboard axes and the Jump button into camera rig rotation and hope pulses while
 * DoPeopleCalculations is on. Swipes and axes rotate the CameraRig, and a touch start or Jump
 * spawns a hopeEmitter on the Player, throttled by a cooldown.
 */
using UnityEngine;

public class movement : MonoBehaviour
{
    float swipeMultiplier = 0.1f;
    float axisMultiplier = 50f;
    float tapTimeLimit = 0.1f;
    float tapDisableTime = 0.75f;

    Vector3 previousPosition;
    private bool tapTimer;
    private float tapTime;
    public GameObject hopeEmitter;
    private float tapTimeout;

    void Start()
    {

    }

    void Swipe(float x, float y) {
      GameObject cameraRig = GameObject.FindWithTag("CameraRig");
      cameraRig.transform.Rotate(-y, x, 0);
    }

    void Tap() {
      // Update counts tapTimeout down, so after a tap further taps are ignored for 0.75 seconds;
      // holding Jump gives one pulse per 0.75 s.
      if (tapTimeout<=0) {
        tapTimeout = tapDisableTime;
        GameObject player = GameObject.FindWithTag("Player");
        GameObject hope = Instantiate(hopeEmitter, player.transform);

        // Intensity is set before the emitter's Start runs and scales it there, so with the
        // booster the pulse is five times larger.
        hope.GetComponent<hopeEmitter>().intensity = 1f;
        if (GlobalStorage.BoosterEnabled) {
          hope.GetComponent<hopeEmitter>().intensity = 5f;
        }
      }
    }

    void FixedUpdate()
    {
    }

    void Update()
    {
      if (GlobalStorage.DoPeopleCalculations) {

        if (tapTimeout>=0) {
          tapTimeout -= Time.deltaTime;
        }

        if (Input.touchCount == 1)
        {
          // GET TOUCH 0
          Touch touch0 = Input.touches[0];

          // APPLY ROTATION
          if (touch0.phase == TouchPhase.Moved )
          {
            // For example, a 20-pixel drag turns the rig by 2 degrees.
            Swipe( touch0.deltaPosition.x * swipeMultiplier, touch0.deltaPosition.y * swipeMultiplier);
          }

          if ( touch0.phase == TouchPhase.Began )
          {
            Tap();
            tapTimer = true;
            tapTime = 0f;
          }

          if (tapTimer) {
            tapTime = tapTime + Time.deltaTime;
          }

          if (touch0.phase == TouchPhase.Ended) {
            tapTimer = false;
          }
        }

        if (Input.GetButton("Jump")) {
          Tap();
        }
        
        float vertical = Input.GetAxis("Vertical");
        float horizontal = Input.GetAxis("Horizontal");
        
        // A full axis turns the rig 50 degrees per second, whatever the frame rate.
        Swipe(horizontal * Time.deltaTime * axisMultiplier, vertical * Time.deltaTime * axisMultiplier);
      }
    }
}
