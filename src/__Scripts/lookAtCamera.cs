using UnityEngine;

public class lookAtCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
      GameObject planet = GameObject.FindWithTag("Planet");
      // Turns the forward axis toward the object tagged Planet every frame.
      transform.LookAt(planet.transform);
    }
}
