/*
 * Each frame pulls the player toward the MainCamera-tagged object with a constant force of 2,
 * regardless of distance.
 */
using UnityEngine;

public class playerController : MonoBehaviour
{
    float gravityIntensity = 2f;
    // Update is called once per frame
    void Update()
    {
        GameObject camera = GameObject.FindWithTag("MainCamera");
        GetComponent<Rigidbody>().AddForce((camera.transform.position - this.transform.position).normalized * gravityIntensity);
    }
}
