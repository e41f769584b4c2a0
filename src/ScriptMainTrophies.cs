/*
 * Shows the trophy screen: locked trophies are dimmed, a flare marker sits on the selected trophy
 * and a localized description shows its text. Trophies are indexed 0 to 29 as three rows of ten;
 * directional input moves selectedTrophy inside that grid, and UpdateTrophy moves the flare and
 * description to it, as ButtonTrophy does for a direct pick. Update also counts the total-kills
 * readout up from 0 over one second. Escape returns to the title screen in its More mode.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScriptMainTrophies : MonoBehaviour
{
  [HideInInspector]
  public Image[] imageTrophy;
  [HideInInspector]
  public TextMeshProUGUI textDescription;
  [HideInInspector]
  public TextMeshProUGUI textTotalEnemiesDefeated;
  [HideInInspector]
  public Transform flare;
  [HideInInspector]
  public Localize loc;
  private int selectedTrophy;
  private float totalEnemiesDefeatedCounter;

  private void Awake()
  {
    GameObject.FindGameObjectWithTag("Button Arrow")
    .GetComponent<Button>()
    .onClick
    .AddListener(delegate
    {
      ButtonEscape();
    });
  }
  
  private void Start()
  {       
    // imageTrophy is indexed up to trophyLocked's length, so it needs at least as many entries;
    // locked trophies are tinted half-transparent black.
    for (int i = 0; i < PlayerSave.trophyLocked.Length; i++)
    {
      if (PlayerSave.trophyLocked[i])
      {
        imageTrophy[i].color = new Color(0f, 0f, 0f, 0.5f);
      }
      else
      {
        imageTrophy[i].color = Color.white;
      }
    }
    bool flag = false;
    // The flare and description start on the first unlocked trophy; with none unlocked the
    // description is hidden.
    for (int i = 0; i < PlayerSave.trophyLocked.Length; i++)
    {
      if (!PlayerSave.trophyLocked[i])
      {
        flag = true;
        textDescription.enabled = true;
        flare.position = new Vector3(imageTrophy[i].transform.position.x, imageTrophy[i].transform.position.y, -1f);
        loc.SetTerm("trophy/" + GameControl.control.trophyStats[i].description);
        break;
      }
    }
    
    if (!flag)
    {
      textDescription.enabled = false;
    }
    
    totalEnemiesDefeatedCounter = 1f;
    AudioManager.audioManager.Play("music trophies", 1f, false, false, 0, 0f);
    GameControl.control.scenePrepared = true;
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
        if (GameControl.control.player1.GetButtonDown("UI Up"))
        {
          // Up and down step a whole row of ten and stop at the top and bottom rows: 13 goes up to
          // 3, while 23 stays put going down.
          if (selectedTrophy >= 10)
          {
            selectedTrophy -= 10;
          }
          UpdateTrophy(selectedTrophy);
        }
        
        if (GameControl.control.player1.GetButtonDown("UI Down"))
        {
          if (selectedTrophy < 20)
          {
            selectedTrophy += 10;
          }
          UpdateTrophy(selectedTrophy);
        }
        
        if (GameControl.control.player1.GetButtonDown("UI Left"))
        {
          // Left and right stay within the row, so 10 does not move left and 19 does not move
          // right; UpdateTrophy runs even when the index is unchanged, so the click sound still
          // plays.
          if ((selectedTrophy >= 1 && selectedTrophy <= 9)
             || (selectedTrophy >= 11 && selectedTrophy <= 19)
             || (selectedTrophy >= 21 && selectedTrophy <= 29))
          {
            selectedTrophy--;
          }
          UpdateTrophy(selectedTrophy);
        }
        
        if (GameControl.control.player1.GetButtonDown("UI Right"))
        {
          if ((selectedTrophy >= 0 && selectedTrophy <= 8)
             || (selectedTrophy >= 10 && selectedTrophy <= 18)
             || (selectedTrophy >= 20 && selectedTrophy <= 28))
          {
            selectedTrophy++;
          }
          UpdateTrophy(selectedTrophy);
        }

        // The counter falls from 1 to 0 over one second and Lerp runs from the total toward 0, so
        // with 200 kills and 0.25 left the readout shows 150; once clamped to 0 it shows the full
        // total and stops updating.
        if (totalEnemiesDefeatedCounter > 0f)
        {
          totalEnemiesDefeatedCounter -= Time.deltaTime;
          if (totalEnemiesDefeatedCounter < 0f)
          {
            totalEnemiesDefeatedCounter = 0f;
          }
          textTotalEnemiesDefeated.text = ((int)Mathf.Lerp((float)PlayerSave.totalKills, 0f, totalEnemiesDefeatedCounter)).ToString();
        }
        GameControl.control.EscapeOptions(ButtonEscape);
      }
    }
  }
  
  private void UpdateTrophy(int i)
  {
    loc.SetTerm("trophy/" + GameControl.control.trophyStats[i].description);
    flare.position = new Vector3(imageTrophy[i].transform.position.x, imageTrophy[i].transform.position.y, -1f);
    selectedTrophy = i;
    AudioManager.audioManager.Play("UI click");
  }
  
  public void ButtonTrophy(int i)
  {
    UpdateTrophy(i);
  }

  public void ButtonEscape()
  {
    PlayGlobal.titleScreenMode = EnumTitleScreenMode.More;
    GameControl.control.StartCoroutine("GotoState", "title");
    AudioManager.audioManager.Play("UI click");
  }
}
