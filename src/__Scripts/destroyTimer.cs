using UnityEngine;

public class destroyTimer : MonoBehaviour
{
    /// <summary>
    /// Seconds remaining. A value of zero or less destroys the object on its first Update.
    /// </summary>
    public float timeToLive = 1f;
    // Update is called once per frame
    void Update()
    {
        // Counts down by real frame time, so the lifetime does not depend on frame rate.
        timeToLive -= Time.deltaTime;
        if (timeToLive<=0) {
            Destroy(this.gameObject);
        }
    }
}
