/*
 * Runs the tournament screen: Start plays the screen's voice and music and shows elapsed play
 * time, Update keeps spawning car prefabs past the right edge at random intervals, and escape
 * clears game data and returns to the title screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptMainTournament : MonoBehaviour
{
  public Text textTime;
  [HideInInspector]
  public GameObject gameobjectCar;
  private float carTimer = 0f;
  
  private void Awake()
  {
    GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(delegate
    {
        ButtonEscape();
    });
  }
  
  private void Start()
  {
    AudioManager.audioManager.Play("voice 75");
    AudioManager.audioManager.Play("music tournament", 1f, false, false, 0, 0f);

    GameControl.control.scenePrepared = true;
    if (textTime != null)
    {
      // Time.time is seconds since the application started, cut to whole minutes: 150 seconds
      // shows "2 minutes".
      textTime.text = "Time: " + ((int)(Time.time / 60f)) + " minutes";
    }
  }
  
  private void Update()
  {
    if (!GameControl.control.optionSettings.resizingScreen)
    {
      if (PlayGlobal.customizePanelClosed)
      {
        PlayGlobal.customizePanelClosed = false;
      }
      else
      {
        CarServer();
        GameControl.control.EscapeOptions(ButtonEscape);
      }
    }
  }
  
  private void CarServer()
  {
    carTimer -= Time.deltaTime;
    if (carTimer <= 0f)
    {
      // Next spawn comes in 0.1 to 2 seconds; each car appears 1.48 units past the camera's right
      // edge at y = -2.
      carTimer = UnityEngine.Random.Range(0.1f, 2f);
      Instantiate(gameobjectCar, new Vector3(Camera.main.transform.position.x + PlayGlobal.cameraWidth + 1.48f, -2f, 0f), Quaternion.identity);
    }
  }
  
  public void ButtonEscape()
  {
    GameControl.control.ClearData();
    PlayGlobal.titleScreenMode = EnumTitleScreenMode.Title;
    GameControl.control.StartCoroutine("GotoState", "title");
    AudioManager.audioManager.Play("UI click");
  }
}
