/*
 * Runs the tutorial level-select screen: a horizontal strip of level cards inside levelPanel,
 * width units apart, with PlayerSave.tutorialLevel as the selected card. Start fills each card
 * from save data and level themes, positions the strip and, when PlayGlobal.animateStars is set,
 * starts AnimateStars, which plays the earned-star animation and then slides one card right.
 * Update routes left, right and accept input to ButtonLeft, ButtonRight and ButtonPlay, all
 * ignored while moving is set; Move animates the strip and a background crossfade and is the one
 * place that clears moving. Play and escape hand over to GameControl's GotoState coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScriptTutorialMain : MonoBehaviour
{
  /// <summary>
  /// Static handle to the current instance, assigned in Awake; ScriptTutorialLevelAnimator reads
  /// prefabFirework and levelPanel through it.
  /// </summary>
  public static ScriptTutorialMain STM;
  /// <summary>
  /// Cards in strip order, where index i is tutorial level i+1; Start reads description,
  /// tutorialLevelBeaten, tutorialLevelLocked and tutorialLevelStars at the same index, so each
  /// must be at least this long.
  /// </summary>
  public ScriptLevelElement[] scriptLevelElement = new ScriptLevelElement[16];
  public TextMeshProUGUI textCinematicText;
  /// <summary>
  /// Its anchored x is -tutorialLevel * width so the selected card is in view; y is kept at 60.
  /// </summary>
  public RectTransform levelPanel;
  public Animator animatorButtonPlay;
  public GameObject gameobjectArrowPanel;
  public GameObject gameobjectCinematicText;
  public GameObject prefabFirework;
  public Image imageBackgroundA;
  public Image imageBackgroundB;
  public Image imagePlayButton;
  public Image imageHighlight;
  public Sprite[] spriteLevel;
  public Sprite[] spriteBackground;
  /// <summary>
  /// True while AnimateStars or Move runs; blocks navigation and play input.
  /// </summary>
  private bool moving;
  /// <summary>
  /// Horizontal spacing between cards: level 3 puts the panel at x = -1344.
  /// </summary>
  private float width = 448f;
  /// <summary>
  /// Localization term for each card's description, one per card in order.
  /// </summary>
  private string[] description = new string[]{
    "do not button mash",
    "throwing weapons",
    "brawlers",
    "two hit enemies",
    "swapping enemies",
    "block throwing weapons",
    "catch throwing weapons",
    "deflect throwing weapons",
    "dodge throwing weapons",
    "boss fight",
    "horses, running and throwing",
    "slow time enemies",
    "ball of death",
    "three hit enemies",
    "weapon pickups",
    "power weapons"
  };
  
  private void Awake()
  {
    STM = this;
    
    GameObject.FindGameObjectWithTag("Button Arrow")
    .GetComponent<Button>()
    .onClick
    .AddListener (delegate
    {
        ButtonEscape();
    });
  }

  private void Start()
  {
    // The current card's button is disabled so clicking the already selected level does nothing.
    ManangeButtonInteractables();
    for (int i = 0; i < scriptLevelElement.Length; i++)
    {
      scriptLevelElement[i].textLevel.text = (i + 1).ToString();
      scriptLevelElement[i].locTextDescription.SetTerm(description[i]);
      // Level data comes in groups of 50 and card i reads level i+1 there: i = 0 gives group 0,
      // entry 1; its theme picks the sprite.
      scriptLevelElement[i].imageBackground.sprite = spriteLevel[(int)GameControl.control.levelDataGroup[(i + 1) / 50].levelData[(i + 1) % 50].theme];
      scriptLevelElement[i].imageHighlight.sprite = spriteLevel[(int)GameControl.control.levelDataGroup[(i + 1) / 50].levelData[(i + 1) % 50].theme];

      if (PlayerSave.tutorialLevelBeaten[i])
      {
        scriptLevelElement[i].gameobjectComplete.SetActive(true);
      }
      else
      {
        scriptLevelElement[i].gameobjectComplete.SetActive(false);
      }

      if (PlayerSave.tutorialLevelLocked[i])
      {
        scriptLevelElement[i].imageLock.enabled = true;
        scriptLevelElement[i].imageBackground.color = new Color(0.25f, 0.25f, 0.25f);
        scriptLevelElement[i].textLevel.color = new Color(0.25f, 0.25f, 0.25f);
      }
      else
      {
        scriptLevelElement[i].imageLock.enabled = false;
        scriptLevelElement[i].imageBackground.color = Color.white;
        scriptLevelElement[i].textLevel.color = Color.white;
      }
      
      // Cards jump to their final star state (normalized time 1 on layer 1), except the current
      // card while animateStars is set, which AnimateStars plays from the start.
      if (!PlayGlobal.animateStars || i != PlayerSave.tutorialLevel)
      {
        scriptLevelElement[i].animatorContainer.Play("star " + PlayerSave.tutorialLevelStars[i], 1, 1f);
      }
      // Copy the index so each listener keeps its own value; a C# for loop shares one loop
      // variable across every closure.
      int j = i;
      scriptLevelElement[i].imageBackground
      .GetComponent<Button>()
      .onClick
      .AddListener(delegate
      {
        ButtonLevel(j);
      });
    }
    // Background B starts on the current level's theme; Move later crossfades A into B.
    imageBackgroundB.sprite = spriteBackground[(int)GameControl.control.levelDataGroup[(PlayerSave.tutorialLevel + 1) / 50].levelData[(PlayerSave.tutorialLevel + 1) % 50].theme];
    SetLevel();
    
    if (PlayGlobal.animateStars)
    {
      StartCoroutine("AnimateStars");
      // Three or more stars also show a cinematic banner: 3 gives "epic", 4 "masterful" and any
      // higher count "legendary".
      if (PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] >= 3)
      {
        gameobjectCinematicText.SetActive(true);
        if (PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] == 3)
        {
          textCinematicText.text = "epic";
        }
        else if (PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel] == 4)
        {
          textCinematicText.text = "masterful";
        }
        else
        {
          textCinematicText.text = "legendary";
        }
      }
    }
    
    if (AudioManager.audioManager.audioSources[1].source.isPlaying)
    {
      AudioManager.audioManager.audioSources[1].source.Stop();
    }
    
    AudioManager.audioManager.Play("music combat", 1f, false, false, 0, 0f);
    PlayGlobal.playingCombatMusic = true;
    GameControl.control.scenePrepared = true;
  }
  
  private void Update()
  {
    // Input is skipped while the screen is resizing; a set customizePanelClosed flag is cleared
    // and swallows input for that one frame.
    if (!GameControl.control.optionSettings.resizingScreen)
    {
      if (PlayGlobal.customizePanelClosed)
      {
        PlayGlobal.customizePanelClosed = false;
      }
      else
      {
        // Navigation and play are ignored during a slide and while the options panel is open.
        if (!moving)
        {
          if (!GameControl.control.optionsPanel.activeSelf)
          {
            if (GameControl.control.player1.GetButtonDown("UI Left"))
            {
              ButtonLeft();
            }
            if (GameControl.control.player1.GetButtonDown("UI Right"))
            {
              ButtonRight();
            }
            if (!GameControl.control.textPanel.active && GameControl.control.player1.GetButtonDown("UI Accept"))
            {
              ButtonPlay();
            }
          }
          if (GameControl.control.inputInControl == EnumPlatform.PC)
          {
            imagePlayButton.sprite = GameControl.control.spritePCOK;
          }
        }
        
        // The play button sprite follows the active input platform, and the highlight shows only
        // with PC input.
        if (GameControl.control.inputInControl == EnumPlatform.PC)
        {
          imageHighlight.enabled = true;
          imagePlayButton.sprite = GameControl.control.spritePCOK;
        }
        else
        {
          imageHighlight.enabled = false;
        }
        
        if (GameControl.control.inputInControl == EnumPlatform.Xbox1)
        {
          imagePlayButton.sprite = GameControl.control.spriteXboxA;
        }
        
        if (GameControl.control.inputInControl == EnumPlatform.PS4)
        {
          imagePlayButton.sprite = GameControl.control.spritePS4X;
        }
        
        // The arrow hint shows when the current level is beaten, the next index is below 15 and
        // that next level is not yet beaten.
        if (PlayerSave.tutorialLevelBeaten[PlayerSave.tutorialLevel] && PlayerSave.tutorialLevel + 1 < 15
             && !PlayerSave.tutorialLevelBeaten[PlayerSave.tutorialLevel + 1])
        {
          gameobjectArrowPanel.SetActive(true);
        }
        else
        {
          gameobjectArrowPanel.SetActive(false);
        }
        
        // One-time intro banner on the first visit, held back while a scene change is in progress;
        // the saved flag keeps it from appearing again.
        if (!PlayerSave.firstEnterTutorial && !GameControl.control.changingScene)
        {
          PlayerSave.firstEnterTutorial = true;
          GameObject gameObject = Instantiate(GameControl.control.prefabCinematicTextShort);
          gameObject.transform.SetParent(levelPanel.transform, false);
          ScriptCinematicText sct = gameObject.GetComponent<ScriptCinematicText>();
          sct.loc.SetTerm("cinematic/begin training");
          sct.rectTransform.anchoredPosition = new Vector2(0f, 262f);
        }
        GameControl.control.EscapeOptions(ButtonEscape);
      }
    }
  }

  /// <summary>
  /// Clicking a card moves only one step toward it: from level 2, clicking card 5 calls ButtonRight
  /// and lands on 3.
  /// </summary>
  public void ButtonLevel(int l)
  {
    if (l < PlayerSave.tutorialLevel)
    {
      ButtonLeft();
    }
    if (l > PlayerSave.tutorialLevel)
    {
      ButtonRight();
    }
  }
  
  public void ButtonLeft()
  {
    if (!moving)
    {
      if (PlayerSave.tutorialLevel > 0)
      {
        // Speed 10 makes the slide last about 0.1 seconds.
        StartCoroutine(Move(PlayerSave.tutorialLevel, PlayerSave.tutorialLevel - 1, 10f));
      }
    }
  }
  
  public void ButtonRight()
  {
    if (!moving)
    {
      // Moves right only into an existing, unlocked level.
      if (PlayerSave.tutorialLevel + 1 <= PlayerSave.tutorialLevelLocked.Length - 1)
      {
        if (!PlayerSave.tutorialLevelLocked[PlayerSave.tutorialLevel + 1])
        {
          StartCoroutine(Move(PlayerSave.tutorialLevel, PlayerSave.tutorialLevel + 1, 10f));
        }
      }
    }
    
    // Move sets moving before its first yield, so this block is skipped once a slide starts; it
    // runs only when the next level is locked, playing the refusal sound and restarting the
    // play-button and lock animations.
    if (!moving)
    {
      if (PlayerSave.tutorialLevel + 1 <= PlayerSave.tutorialLevelLocked.Length - 1)
      {
        if (PlayerSave.tutorialLevelLocked[PlayerSave.tutorialLevel + 1])
        {
          AudioManager.audioManager.Play("UI wrong");
          animatorButtonPlay.Play("button play", 0, 0f);
          scriptLevelElement[PlayerSave.tutorialLevel + 1].animatorLock.Play("lock", 0, 0f);
        }
      }
    }
  }
  
  public void ButtonPlay()
  {
    if (!moving)
    {
      // A beaten level asks for confirmation through a text panel tagged "replay tutorial" instead
      // of starting right away.
      if (PlayerSave.tutorialLevelBeaten[PlayerSave.tutorialLevel])
      {
        var texts = new List<string> {"text panel/would you like to replay this level?"};
        GameControl.control.CreateTextPanel(texts, "replay tutorial", 0f, "no", "yes", false, true, false, null, null);
      }
      else
      {
        GotoPlay();
      }
      AudioManager.audioManager.Play("UI select");
    }
  }
  
  public void ButtonEscape()
  {
    GameControl.control.StartCoroutine("GotoState", "title");
    AudioManager.audioManager.Play("UI click");
  }
  
  public void GotoPlay()
  {
    PlayGlobal.gameMode = EnumGameMode.Levels;
    PlayGlobal.subMode = EnumSubMode.Tutorial;
    // Rounds are numbered from 1, so the selected index is passed plus one.
    GameControl.control.RoundSetup(PlayerSave.tutorialLevel + 1);
    GameControl.control.StartCoroutine("GotoState", "play");
  }
  
  private void ManangeButtonInteractables()
  {
    for (int i = 0; i < scriptLevelElement.Length; i++)
    {
      if (i == PlayerSave.tutorialLevel)
      {
        scriptLevelElement[i].button.interactable = false;
      }
      else
      {
        scriptLevelElement[i].button.interactable = true;
      }
    }
  }
  
  /// <summary>
  /// Plays the earned-star animation on the current card, then slides one card right at speed 2.5,
  /// about 0.4 seconds.
  /// </summary>
  private IEnumerator AnimateStars()
  {
    // Set here so input stays blocked through the half-second wait and the star animation, before
    // Move takes over.
    moving = true;
    yield return new WaitForSeconds(0.5f);
    scriptLevelElement[PlayerSave.tutorialLevel].animatorContainer.Play("star " + PlayerSave.tutorialLevelStars[PlayerSave.tutorialLevel], 1, 0f);
    AnimatorStateInfo I;
    // Poll star layer 1 each frame until its state reaches normalized time 1, meaning it has
    // played through once.
    do
    {
      yield return null;
      I = scriptLevelElement[PlayerSave.tutorialLevel].animatorContainer.GetCurrentAnimatorStateInfo(1);
    }
    while (I.normalizedTime < 1f);
    // The level advances before Move starts, so Move gets the old and new indices.
    PlayerSave.tutorialLevel++;
    StartCoroutine(Move(PlayerSave.tutorialLevel - 1, PlayerSave.tutorialLevel, 2.5f));
    PlayGlobal.animateStars = false;
  }

  /// <summary>
  /// Slides the strip from startLevel to endLevel while crossfading background A (start theme) into
  /// B (end theme); time runs from 1 down to 0 at speed per second, so speed 10 takes 0.1 seconds.
  /// </summary>
  private IEnumerator Move(int startLevel, int endLevel, float speed)
  {
    moving = true;
    AudioManager.audioManager.Play("UI slide");
    imageBackgroundA.sprite = spriteBackground[(int)GameControl.control.levelDataGroup[(startLevel + 1) / 50].levelData[(startLevel + 1) % 50].theme];
    imageBackgroundB.sprite = spriteBackground[(int)GameControl.control.levelDataGroup[(endLevel + 1) / 50].levelData[(endLevel + 1) % 50].theme];
    imageBackgroundA.color = new Color(1f, 1f, 1f, 1f);
    imageBackgroundB.color = new Color(1f, 1f, 1f, 0f);
    // Example: startLevel 2 and endLevel 3 give a = -896 and b = -1344, so the panel x moves from
    // -896 to -1344.
    float a = -startLevel * width;
    float b = -endLevel * width;
    float time = 1f;
    do
    {
      time -= Time.deltaTime * speed;
      // Clamping to 0 makes the last frame land exactly on b; equal endpoints finish on the first
      // frame.
      if (time < 0f || a == b)
      {
        time = 0f;
      }
      levelPanel.anchoredPosition = new Vector2(Mathf.Lerp(b, a, time), 60f);
      imageBackgroundA.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 1f, time));
      imageBackgroundB.color = new Color(1f, 1f, 1f, Mathf.Lerp(1f, 0f, time));
      yield return null;
    }
    while (time > 0f);

    // After the slide, commit the new level, refresh card scroll states, set background B to that
    // theme and reset card buttons before releasing input.
    PlayerSave.tutorialLevel = endLevel;
    SetScroll();
    imageBackgroundB.sprite = spriteBackground[(int)GameControl.control.levelDataGroup[(PlayerSave.tutorialLevel + 1) / 50].levelData[(PlayerSave.tutorialLevel + 1) % 50].theme];
    ManangeButtonInteractables();
    moving = false;
  }
  
  private void SetLevel()
  {
		// Snaps the strip without animation; Start uses it once.
		levelPanel.anchoredPosition = new Vector2(-PlayerSave.tutorialLevel * width, 60f);
    SetScroll();
  }
  
  /// <summary>
  /// The selected card plays Scroll Down from its start; every other card plays Scroll Up unless
  /// already in that state, so settled cards are not restarted.
  /// </summary>
  private void SetScroll()
  {
    for (int i = 0; i < scriptLevelElement.Length; i++)
    {
      if (i == PlayerSave.tutorialLevel)
      {
        scriptLevelElement[i].animatorContainer.Play("Scroll Down", 0, 0f);
      }
      else if (!scriptLevelElement[i].animatorContainer.GetCurrentAnimatorStateInfo(0).IsName("Scroll Up"))
      {
        scriptLevelElement[i].animatorContainer.Play("Scroll Up", 0, 0f);
      }
    }
  }
}
