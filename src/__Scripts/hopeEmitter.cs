using UnityEngine;

public class hopeEmitter : MonoBehaviour
{
    public float intensity = 1f;
    private bool hopeEmitted;
    private bool hopeFinished;
    // Start is called before the first frame update
    void Start()
    {
      // Runs before the first frame, so any intensity set right after Instantiate is already
      // applied. Intensity 5 makes the emitter five times larger.
      transform.localScale = transform.localScale * intensity;
    }

    void FixedUpdate()
    {
      // Triggers fire after FixedUpdate. Hope is therefore given only in the first physics step
      // with any overlap; after that the emitter goes inert.
      hopeFinished = hopeEmitted;
    }

    void OnTriggerStay(Collider other) {
      if (!hopeFinished) {
        if (other.gameObject.tag == "Person") {    
          other.gameObject.GetComponent<person>().giveHope();
        }
      }
      hopeEmitted = true;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
