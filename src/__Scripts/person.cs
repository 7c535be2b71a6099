/*
 * Simulates one person whose score, the product of ability, incentive and hope, puts them in
 * segment 0, 1 or 2, shown as red, blue or green with a sound on change. Hope pulses raise hope
 * and incentive, segment 1 people drift toward the nearest segment 2 person, and segment 2 people
 * sometimes emit hope. FixedUpdate rolls random pushes and hope spreading into two flags that
 * Update carries out. A person marked isGreta sets GlobalStorage.BoosterEnabled from its distance
 * to Booster objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class person : MonoBehaviour
{
    public bool useRandomValues = false;
    public float ability;
    public float incentive;
    public float hope;
    private float gravityIntensity = 0.1f;
    public Material green;
    public Material blue;
    public Material red;

    float score;
    int segment;
    int oldSegment;
    private bool moveRandomly;
    private bool spreadHope;
    private AudioSource myAudioSource;
    public AudioClip ding;
    public AudioClip aha;
    public bool isGreta;
    private GameObject leader;
    private int frameToUseForRecalcs;
    public GameObject hopeEmitter;

    // Start is called before the first frame update
    void Start()
    {
      // Integer Range excludes its maximum, giving 1 to 49, so people re-search for a leader on
      // different frames out of every 50, spreading the cost.
      frameToUseForRecalcs = UnityEngine.Random.Range(1, 50);
      myAudioSource = GetComponent<AudioSource>();
      moveRandomly = false;
      spreadHope = false;
      if (useRandomValues) {
        ability = UnityEngine.Random.Range(0.2f, 1f);
        incentive = UnityEngine.Random.Range(0f, 1f);
        // With hope at most 0.1 and the other two at most 1, the starting score is at most 0.1, so
        // random people start in segment 0.
        hope = UnityEngine.Random.Range(0f, 0.1f);
      }

      score = ability * incentive * hope;

      if (score < 0.2) {
        segment = 0;
      }
      else if (score < 0.96) {
        segment = 1;
      }
      else {
        segment = 2;
      }

      oldSegment = segment;
      
      updateColor(segment, false);
    }

    void FixedUpdate()
    {
      int roundDenominator = 1000;
      // Integer Range(1,1000) yields 1 to 999, so a push has about a 1 in 999 chance per physics
      // step, or 1 in 99 for segment 2.
      if (segment == 2) {
        roundDenominator = 100;
      }
      
      if(UnityEngine.Random.Range(1,roundDenominator) == 50 && useRandomValues) {
        moveRandomly = true;
      }

      if(UnityEngine.Random.Range(1,500) == 50 && useRandomValues) {
        spreadHope = true;
      }
    }

    public void giveHope() {
      // For example, ability 0.5 and incentive 0.6 become score 0.5 × 0.7 = 0.35, segment 1;
      // segment 2 needs ability times incentive of at least 0.96.
      hope = 1;
      if (incentive <= 1f) {
        incentive += 0.1f;
      }
    }

    public int getSegment () {
      return segment;
    }

    void updateColor(int segement, bool playSounds) {
      if (segment == 0) {
        gameObject.GetComponent<MeshRenderer>().material = red;
      }
      else if (segment == 1) {
        gameObject.GetComponent<MeshRenderer>().material = blue;
        if (playSounds) {
          myAudioSource.clip = ding;
          myAudioSource.Play();
        }
      }
      else if (segment == 2) {
        gameObject.GetComponent<MeshRenderer>().material = green;
        if (playSounds) {
          myAudioSource.clip = aha;
          myAudioSource.Play();
        }
      }
    }


    float distanceToObject (Transform from, Transform to) {
      return Vector3.Distance(from.position, to.position);
    }

    GameObject[] findBoosters() {
      List<GameObject> boosters = new List<GameObject>();

      foreach (GameObject booster in GameObject.FindGameObjectsWithTag("Booster")) {
          boosters.Add(booster);
      }

      return boosters.ToArray();
    }

    GameObject[] findLeaders() {
      List<GameObject> leaders = new List<GameObject>();

      foreach (GameObject person in GameObject.FindGameObjectsWithTag("Person")) {
        if (person.GetComponent<person>().getSegment() == 2) {
          leaders.Add(person);
        }
      }

      foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
        leaders.Add(player);  
      }

      return leaders.ToArray();
    }

    float distanceToClosestBooster () {
      float shortest = Mathf.Infinity;

      foreach (GameObject booster in findBoosters()) {
        float distance = distanceToObject(this.gameObject.transform, booster.transform);
        if (shortest > distance) {
          shortest = distance;
        }
      }

      return shortest;
    }

    bool boosterClose () {
      // With no boosters the distance stays Infinity, so this returns false.
      if (distanceToClosestBooster() < 0.3f) {
        return true;
      }
      return false;
    }

    void findClosestLeader () {
      GameObject target = null;
      float shortest = Mathf.Infinity;

      foreach (GameObject leader in findLeaders()) {
        // findLeaders also returns Player objects; only those whose person segment is 2 can become
        // the target, and leader stays null if none qualify.
        if (leader.GetComponent<person>().getSegment() == 2) {
          float distance = distanceToObject(this.gameObject.transform, leader.transform);
          if (shortest > distance) {
            shortest = distance;
            target = leader;
          }
        }
      }

      leader = target;
    }

    // Update is called once per frame
    void Update()
    {
      if (isGreta) {
        GlobalStorage.BoosterEnabled = boosterClose();
      }

      if (moveRandomly) {
        gameObject.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), ForceMode.Impulse);
        moveRandomly = false;
      }

      if (spreadHope) {
        if (segment == 2 && GlobalStorage.DoPeopleCalculations) {
          Instantiate(hopeEmitter, gameObject.transform);
        }
        spreadHope = false;
      }

      if (segment == 1 && GlobalStorage.DoPeopleCalculations) {
        // While there is no leader, the search runs on every frame.
        if (Time.frameCount % 50 == frameToUseForRecalcs || leader == null) {
          findClosestLeader();
        } 
        if (leader != null) {

          GetComponent<Rigidbody>().AddForce((leader.transform.position - this.transform.position).normalized * gravityIntensity);
        }
      }
      score = ability * incentive * hope;

      if (score < 0.2) {
        segment = 0;
      }
      else if (score < 0.96) {
        segment = 1;
      }
      else {
        segment = 2;
      }

      // Color and sound change only on a transition, tracked through oldSegment.
      if (segment != oldSegment) {
        updateColor(segment, true);
        oldSegment = segment;
      }

    }
}
