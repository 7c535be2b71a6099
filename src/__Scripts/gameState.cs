/*
 * Runs the round clock and the win and loss checks, but only while
 * GlobalStorage.DoPeopleCalculations is on. Each frame it counts down timeLeft, shrinks the time
 * bar and plays the planet's sound once at seven seconds left. It then sets World Hope to the
 * share of Person objects whose segment is above zero; zero time loads the bad ending and 90
 * percent loads the good one.
 */
using UnityEngine;

public class gameState : MonoBehaviour
{

    public float timeLeft = 60f;
    public float timeTotal = 60f;
    float percentageTimeLeft;
    int hopefulWorld;
    int lastHopefulLevel;
    RectTransform timeLeftBar;
    private bool timeLimitSoundTriggered;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
      if (GlobalStorage.DoPeopleCalculations) {
        if (timeLeft <= 7 && !timeLimitSoundTriggered) {
          GameObject planet = GameObject.FindWithTag("Planet");
          planet.GetComponent<AudioSource>().Play();
          timeLimitSoundTriggered = true;
        }
        
        timeLeft -= Time.deltaTime;
        if (timeLeft<=0) {
          //end screen...
          GameObject.FindWithTag("Scenemanager").GetComponent<scenemanagement>().gotoSceneBadEnd();
        }
        // For example, timeLeft 15 of timeTotal 60 gives 0.25, so the bar is drawn at a quarter of
        // its width.
        percentageTimeLeft = timeLeft/timeTotal;

        GameObject bar = GameObject.FindWithTag("timeLeft");

        bar.GetComponent<RectTransform>().localScale = new Vector3(percentageTimeLeft, 1f, 1f);

        int total = 0;
        int segmented = 0;

        foreach (GameObject person in GameObject.FindGameObjectsWithTag("Person")) {
          total += 1;
          if (person.GetComponent<person>().getSegment() > 0) {
            segmented += 1;
          }
        }

        // For example, 45 of 50 people segmented gives 90, which triggers the good end below.
        hopefulWorld = Mathf.RoundToInt(((float) segmented / total) * 100f);
        Debug.Log(hopefulWorld);
        // The label is only rewritten when the rounded percentage changes.
        if (hopefulWorld != lastHopefulLevel) {
          GameObject.FindWithTag("Score").GetComponent<TMPro.TextMeshProUGUI>().text = "World Hope: " + hopefulWorld + "%";
          lastHopefulLevel = hopefulWorld;
        }

        if (hopefulWorld >= 90) {
          //end screen...
          GameObject.FindWithTag("Scenemanager").GetComponent<scenemanagement>().gotoSceneGoodEnd();
        }
      }
    }
}
