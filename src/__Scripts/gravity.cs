/*
 * Each frame pushes this Rigidbody toward the Planet-tagged object with a constant force of 4,
 * whatever the distance.
 */
using UnityEngine;

public class gravity : MonoBehaviour
{
    float gravityIntensity = 4f;
    // Update is called once per frame
    void Update()
    {
        GameObject planet = GameObject.FindWithTag("Planet");
        GetComponent<Rigidbody>().AddForce((planet.transform.position - this.transform.position).normalized * gravityIntensity);
    }
}
