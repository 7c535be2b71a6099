/*
 * Sets up each scene from the static settings in GlobalStorage, which survive scene loads, and
 * offers public methods that load scenes, change settings and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class scenemanagement : MonoBehaviour
{
    private Scene scene;
    void Start()
    {
        scene = SceneManager.GetActiveScene();

        // The intro syncs its toggles to the stored settings and pauses the simulation, and the
        // main game turns it back on; other scenes leave the flag unchanged.
        if (scene.name == "intro") {

          GameObject soundButton = GameObject.FindWithTag("MusicToggle");
          Toggle soundToggle = soundButton.GetComponent<Toggle>();
          soundToggle.isOn = GlobalStorage.Music;
          GameObject effectButton = GameObject.FindWithTag("EffectsToggle");
          Toggle effectToggle = effectButton.GetComponent<Toggle>();
          effectToggle.isOn = GlobalStorage.Effects;

          GlobalStorage.DoPeopleCalculations = false;

        } else if (scene.name == "maingame") {
          GlobalStorage.DoPeopleCalculations = true;
        }

        applyMusicState(GlobalStorage.Music);
    }

    void applyMusicState(bool state) {
      float volume = 1f;
      if (!state) {
        volume = 0.0f;
      }
      
      // Music is the MainCamera's AudioSource, muted through volume 0 rather than stopped.
      AudioSource source = GameObject.FindWithTag("MainCamera").GetComponent<AudioSource>();
      source.volume = volume;
    }

    //start
    public void gotoSceneMaingame()
    {
        SceneManager.LoadScene("maingame");
    }

    public void gotoSceneIntro()
    {
        SceneManager.LoadScene("intro");
    }

    public void gotoSceneBadEnd()
    {
        SceneManager.LoadScene("badend");
    }

    public void gotoSceneGoodEnd()
    {
        SceneManager.LoadScene("goodend");
    }

    //menu
    public void setMusicState(bool state)
    {
        GlobalStorage.Music = state;
        applyMusicState(state);
    }

    public void setEffectsState(bool state)
    {
        // The value is only stored; nothing in this class applies it.
        GlobalStorage.Effects = state;
    }

    public void exitGame() {
        Application.Quit();
    }
}
