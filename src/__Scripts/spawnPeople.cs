/*
 * Spawns spawnCount copies of prefab at startup, each on a sphere of radius spawnDistance around
 * the world origin, with a small random impulse.
 */
using UnityEngine;

public class spawnPeople : MonoBehaviour
{
    public int spawnCount;
    public float spawnDistance;

    public GameObject prefab;
    void Start()
    {
        for (int i = 0; i < spawnCount; i++) {
            GameObject person = Instantiate(prefab);
            float random1 = UnityEngine.Random.Range(-1f, 1f);
            float random2 = UnityEngine.Random.Range(-1f, 1f);
            float random3 = UnityEngine.Random.Range(-1f, 1f);

            // Normalizing keeps only the direction, so for example (0.3, 0, -0.4) becomes (0.6, 0,
            // -0.8) times spawnDistance.
            Vector3 pos = new Vector3(random1, random2, random3).normalized * spawnDistance;
            person.transform.position = pos;
            person.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), ForceMode.Impulse);
        }
    }
}
