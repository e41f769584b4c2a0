using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;

// This script reacts to various input (such as button presses) and controls the minigame.
public class ScriptFlickOrEatMain : MonoBehaviour
{
	// Announces this script in the scene for other scripts to easily find.
	public static ScriptFlickOrEatMain M;

	/// <summary> Defines how open the mouth appears. </summary>
	public float mouthOpen;
	public float mouthOpenTarget;
	public float refMouthVelocity;
	public float teethOpen;
	public float teethOpenTarget = 1f;
	public float refTeethVelocity;
	public float lipsChew;
	public float lipsChewTarget = 1f;
	public float refChewVelocity;
	public float blinkLeft;
	public float blinkRight;
	public float blinkLeftTarget = -1f;
	public float blinkRightTarget = -1f;
	public float refBlinkLeftVelocity;
	public float refBlinkRightVelocity;
	public Vector2 eyeLeft;
	public Vector2 eyeRight;
	public Vector2 eyeLeftTarget = Vector2.zero;
	public Vector2 eyeRightTarget = Vector2.zero;
	public Vector2 refEyeLeftVelocity;
	public Vector2 refEyeRightVelocity;
	/// <summary> The brow height on the left side of the forehead. </summary>
	public float browLeft;
	/// <summary> The brow height on the right side of the forehead. </summary>
	public float browRight;
	/// <summary> Target value in which public float browLeft aims towards, smoothly for smooth animations. </summary>
	public float browLeftTarget;
	/// <summary> Target value in which public float browRight aims towards, smoothly for smooth animations. </summary>
	public float browRightTarget;
	public float refBrowLeftVelocity;
	public float refBrowRightVelocity;
	/// <summary> This image controls how the screen fades to black when the title screen exits. </summary>
	public Image imageFade;
	public ScriptHead scriptHead;
	/// <summary> Booger sprites detailing various types of boogers. </summary>
	public Sprite[] spriteBoogers;
	public Localize locTextScore;
	public Localize locTextStrikes;
	public SpriteRenderer rendererBooger;
	public SpriteRenderer bloodRenderer;
	/// <summary> A shuffled list detailing the order of boogers to arrive. </summary>
	private List<int> boogers = new List<int>();
	/// <summary> Used to determine the current amount of different boogers to draw from i.e. "2" means only boogers the player has already flicked off or eaten and another they never have seen will appear. </summary>
	private int boogerPool = 2;
	/// <summary> Used for loading in an additional booger to add to the pool. </summary>
	private int addCounter = 4;
	/// <summary> The current count of which addCounter operates on. </summary>
	private int addMax = 4;
	/// <summary> The amount of allowed mistakes before the game ends. </summary>
	private int strikes = 3;
	/// <summary> Prevents the player from being able to do much until they acknowledge they are playing for the first time. </summary>
	private bool showHelp = true;
	/// <summary> Waits one frame before resetting the player's mouth. </summary>
	public bool waitOneFrame;
	/// <summary> Is the booger being eaten? </summary>
	public bool boogerEaten;
	/// <summary> Is the booger being flicked? </summary>
	public bool boogerFlicked;
	/// <summary> Is the game currently over? </summary>
	public bool gameOver;
	/// <summary> Represents a timer that determins when the nostril is breaking. </summary>
	public float breakTimer;
	/// <summary> The distance the booger should reach before breaking off. </summary>
	public float breakDistance;
	/// <summary> Timer which forces Ed to look right at his hand when a booger is out. </summary>
	public float lookTimer;
	public float lookTimerMax;
	public Animator animatorHand;
	public Animator animatorSymbol;
	public Animator animatorCanvas;
	public GameObject objectHelp;
	public GameObject objectHelpFlickPC;
	public GameObject objectHelpFlickConsole;
	public GameObject objectHelpEatPC;
	public GameObject objectHelpEatXbox;
	public GameObject objectHelpEatPS4;
	public GameObject objectHelpEatSwitch;
	public GameObject objectHelpButton;
	public Transform transHand;
	public Transform transBoogerHand;
	public Transform transBoogerNoseLeft;
	public Transform transBoogerNoseRight;
	public Transform transBooger;
	public Transform transMouth;
	public AudioSource sourceFX;
	public AudioSource sourceMusic;
	public AudioSource sourceDigging;
	public AudioClip audioDigging;
	public AudioClip audioFlick;
	public AudioClip audioLoser;
	public AudioClip musicTitle;
	public AudioClip musicGame;
	public AudioClip[] audioMouthOpen;
	public AudioClip[] audioMouthClose;
	public AudioClip[] audioSwallow;
	public AudioClip[] audioYummy;
	public AudioClip[] audioPullAway;
	public AudioClip[] audioSplat;
	public AudioClip[] audioEatBad;
	public GameObject cinematicText;
	public GameObject titleScreen;
	public ScriptCinematicText scriptCinematicText;
	private bool[] eat;
	private bool[] discovered;
	private float bloodHeight;
	private float bloodInc;
	private Vector2 boogerSplatPosition;
	private Vector2 boogerStartPosition;
	private int booger;
	private int score;
	private bool insideLeft;
	private bool insideRight;
	private bool boogerCaught;
	private bool boogerLeft;
	private bool boogerAttached;
	public int boogersDiscovered;
	private bool title;
	private bool fading;

#region Unity Methods
	void Awake()
	{
		// Grant this script global access to run inside the methods of other scripts.
		M = this;
		// Add all booger textures to a list.
		for (int i = 0; i < spriteBoogers.Length; i++) boogers.Add(i);
		// Randomize the booger list to provide a different order each game.
		boogers = GameControl.control.Shuffle(boogers);
		// Also determine which boogers to eat and which one to flick - somewhat randomly.
		eat = new bool[boogers.Count];
		// Random.Range(0, 2) returns 0 or 1, so each booger is an eat booger about half the time.
		// Indices match spriteBoogers.
		for (int i = 0; i < eat.Length; i++)
		{
			if (Random.Range(0, 2) == 0) eat[i] = true;
			else eat[i] = false;
		}
		// Whether or not each booger is recorded as discovered - to avoid penalizing the player more than once for choosing the wrong action.
		discovered = new bool[boogers.Count];
		// Setup the digging sound and prepare to play it.
		sourceDigging.clip = audioDigging;
		// The clip is assigned now so later Play and Pause calls in the nose resume the same
		// digging loop.
		sourceDigging.Pause();
		// Adds the arrow button to go back to the dock.
		GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate { ButtonEscape(); });
	}

	void Start()
	{
		title = true;
		// This matches teethOpenTarget so the teeth do not animate open on the first frame.
		teethOpen = 1f;
		// The suffix is set before SetTerm so the refreshed score text includes it.
		locTextScore.TermSuffix = ": " + score;
		locTextScore.SetTerm("score");
		GameControl.control.scenePrepared = true;
		AudioManager.audioManager.Play("music flick title", 1f, false, false, 0, 0f);
	}

	void Update()
	{
		if (GameControl.control.optionSettings.resizingScreen == false)
		{
			// The flag is consumed for one frame so the key that closed that panel does nothing
			// here.
			if (PlayGlobal.customizePanelClosed == true)
			{
				// Prevents player from hitting escape on the game's launch and immediately closing when they close the customize it panel.
				PlayGlobal.customizePanelClosed = false;
			}
			else
			{
				// Check if at the title screen or in game.
				if (title == true)
				{
					// The fading check stops a second press from starting TitleToGame again
					// mid-fade.
					if (fading == false && GameControl.control.player1.GetButtonDown("UI Accept") == true) ButtonStart();
				}
				else
				{
					// Button Up only opens the help while it is closed. Accept and Button Right
					// only close it while it is open.
					if (objectHelpButton.activeSelf == true && objectHelp.activeSelf == false && GameControl.control.player1.GetButtonDown("UI Button Up") == true) ButtonHelp();
					if (GameControl.control.player1.GetButtonDown("UI Accept") == true && objectHelp.activeSelf == true) ButtonHelp();
					if (GameControl.control.player1.GetButtonDown("UI Button Right") == true && objectHelp.activeSelf == true) ButtonHelp();
					// Make sure the help menu is not active and that the player has not already earned all 3 strikes (losing)
					if (objectHelp.activeSelf == false && strikes > 0)
					{
						// These buttons only apply when the booger has not been eaten or flicked yet.
						if (boogerFlicked == false)
						{
							if (boogerEaten == false)
							{
								// Allow the player to gently move the hand through these buttons.
								if (GameControl.control.player1.GetAxis("UI Stick Horz Full") != 0f) transHand.transform.Translate(Vector3.right * GameControl.control.player1.GetAxis("UI Stick Horz Full") / 25f, Space.World);
								if (GameControl.control.player1.GetAxis("UI Stick Vert Full") != 0f) transHand.transform.Translate(Vector3.up * GameControl.control.player1.GetAxis("UI Stick Vert Full") / 25f, Space.World);
								// If a booger has been caught - limit the hand's movements.
								if (boogerCaught == true && boogerAttached == false) transHand.transform.position = new Vector3(Mathf.Clamp(transHand.transform.position.x, -2.1f, 3f), Mathf.Clamp(transHand.transform.position.y, -6.5f, -5f), 0f);
								else if (insideLeft == true)
								{
									// Clamp the hand to be limited in the nostril.
									transHand.transform.position = new Vector3(Mathf.Clamp(transHand.transform.position.x, -0.95f, -0.2f), Mathf.Clamp(transHand.transform.position.y, -6.5f, -3f), 0f);
									// Stretch the nostril based on the hand's position.
									if (transHand.transform.position.x < -0.7f) scriptHead.noseLeft.localScale = new Vector3(Mathf.Lerp(1f, 1.25f, (transHand.transform.position.x + 0.7f) / -0.25f), scriptHead.noseLeft.localScale.y, 1f);
									else scriptHead.noseLeft.localScale = new Vector3(1f, scriptHead.noseLeft.localScale.y, 1f);
									// Only the top 0.3 units (-3.3 to the clamp at -3) find a
									// booger. The same band stretches the nostril vertically from
									// 1 to 1.5; at y = -3.15 the scale is 1.25.
									if (transHand.transform.position.y > -3.3f)
									{
										scriptHead.noseLeft.localScale = new Vector3(scriptHead.noseLeft.localScale.x, Mathf.Lerp(1f, 1.5f, (transHand.transform.position.y + 3.3f) / 0.3f), 1f);
										// If the player takes their time and moves their hand way up into the nostril, they can find a booger.
										if (boogerCaught == false) EnableBooger(true);
									}
									else scriptHead.noseLeft.localScale = new Vector3(scriptHead.noseLeft.localScale.x, 1f, 1f);
									// Should the player be moving inside the nose, play the digging sound.
									if (sourceDigging.isPlaying == false && (GameControl.control.player1.GetAxis("UI Stick Horz Full") != 0f || GameControl.control.player1.GetAxis("UI Stick Vert Full") != 0f)) sourceDigging.Play();
									else sourceDigging.Pause();
									// Leaving uses the same -4 line as entering, so dropping back
									// to that height ends the nostril state and restores the nose
									// scale.
									if (transHand.transform.position.y <= -4f)
									{
										lookTimer = 0f;
										insideLeft = false;
										scriptHead.noseLeft.localScale = Vector3.one;
										sourceDigging.Pause();
									}
								}
								else if (insideRight == true)
								{
									// Clamp the hand to be limited in the nostril.
									transHand.transform.position = new Vector3(Mathf.Clamp(transHand.transform.position.x, 1f, 1.75f), Mathf.Clamp(transHand.transform.position.y, -6.5f, -3f), 0f);
									// Stretch the nostril based on the hand's position.
									if (transHand.transform.position.x > 1.5f) scriptHead.noseRight.localScale = new Vector3(Mathf.Lerp(1f, 1.25f, (transHand.transform.position.x - 1.5f) / 0.25f), scriptHead.noseRight.localScale.y, 1f);
									else scriptHead.noseRight.localScale = new Vector3(1f, scriptHead.noseRight.localScale.y, 1f);
									if (transHand.transform.position.y > -3.3f)
									{
										scriptHead.noseRight.localScale = new Vector3(scriptHead.noseRight.localScale.x, Mathf.Lerp(1f, 1.5f, (transHand.transform.position.y + 3.3f) / 0.3f), 1f);
										// If the player takes their time and moves their hand way up into the nostril, they can find a booger.
										if (boogerCaught == false) EnableBooger(false);
									}
									else scriptHead.noseRight.localScale = new Vector3(scriptHead.noseRight.localScale.x, 1f, 1f);
									// Should the player be moving inside the nose, play the digging sound.
									if (sourceDigging.isPlaying == false && (GameControl.control.player1.GetAxis("UI Stick Horz Full") != 0f || GameControl.control.player1.GetAxis("UI Stick Vert Full") != 0f)) sourceDigging.Play();
									else sourceDigging.Pause();
									if (transHand.transform.position.y <= -4f)
									{
										lookTimer = 0f;
										insideRight = false;
										scriptHead.noseRight.localScale = Vector3.one;
										sourceDigging.Pause();
									}
								}
								else
								{
									// Determine if the player is hovering inside a nostril, so the player can attempt to find a booger.
									if (transHand.transform.position.x >= -0.7f && transHand.transform.position.x <= -0.2f)
									{
										// The test runs before the clamp below, so the frame the
										// hand crosses -4 marks it inside. The clamp then parks it
										// exactly at -4, and the exit check (y <= -4) fires next
										// frame unless the player keeps pushing up.
										if (transHand.transform.position.y > -4f)
										{
											// When a player first accesses the nostril, mark the hand as inside it.
											lookTimer = 0f;
											insideLeft = true;
										}
										transHand.transform.position = new Vector3(transHand.transform.position.x, Mathf.Clamp(transHand.transform.position.y, -6.5f, -4f), 0f);
									}
									else if (transHand.transform.position.x >= 1f && transHand.transform.position.x <= 1.5f)
									{
										if (transHand.transform.position.y > -4f)
										{
											// When a player first accesses the nostril, mark the hand as inside it.
											lookTimer = 0f;
											insideRight = true;
										}
										transHand.transform.position = new Vector3(transHand.transform.position.x, Mathf.Clamp(transHand.transform.position.y, -6.5f, -4f), 0f);
									}
									// Stop the player from accessing the top of Ed's face.
									else transHand.transform.position = new Vector3(Mathf.Clamp(transHand.transform.position.x, -2.1f, 3f), Mathf.Clamp(transHand.transform.position.y, -6.5f, -4f), 0f);
								}
								// Check if a booger was caught and determine if it is attached, so it can be manipulated.
								if (boogerCaught == true)
								{
									float distance;
									// If the booger is attached, move it around with the player's hand.
									if (boogerAttached == true)
									{
										// Determine if the booger is inside the left or right nostril.
										if (boogerLeft == true) distance = Vector3.Distance(transBoogerNoseLeft.position, transBooger.position);
										else distance = Vector3.Distance(transBoogerNoseRight.position, transBooger.position);
										// Rotate the booger towards the nostril based on which nostril the booger is being placed in.
										if (boogerLeft == true) transBooger.up = transBoogerNoseLeft.position - transBooger.position;
										else transBooger.up = transBoogerNoseRight.position - transBooger.position;
										// The booger sprite is stretched from the nostril to the
										// hand: length equals the distance and width thins from 1
										// towards 0.25 at 4.6 units. At distance 2 the scale is
										// about (0.67, 2).
										transBooger.localScale = new Vector3(Mathf.Lerp(1f, 0.25f, distance / 4.6f), distance, 1f);
										// Determine if the booger is being pulled away from the nose too far and the player must hold off pulling their hand away.
										if ((boogerLeft == true && Vector3.Distance(transBoogerNoseLeft.position, transBooger.position) > 2f) || (boogerLeft == false && Vector3.Distance(transBoogerNoseRight.position, transBooger.position) > 2f))
										{
											// Starting at 1 makes the recoil below begin from the
											// full stretched length recorded in breakDistance.
											breakTimer = 1f;
											boogerAttached = false;
											breakDistance = distance;
											sourceFX.clip = audioPullAway[Random.Range(0, audioPullAway.Length)];
											sourceFX.Play();
											// Check if the booger has already been discovered, record it.
											if (discovered[booger] == false && showHelp == false)
											{
												// discovered is only set after an eat or a flick, so
												// this message can repeat for the same booger until
												// one of those happens. The first session's booger
												// is instead handled when the help closes.
												cinematicText.SetActive(true);
												scriptCinematicText.loc.SetTerm("new booger discovered!");
												// Indicate this to Ed's log.
												boogersDiscovered++;
												GameControl.control.SetAchievements(EnumAchievementType.Boogers);
												// Tell the player what they should have done.
												if (eat[booger] == true) GameControl.control.CreateTextPanel(new List<string>() { "text panel/i should eat this" } , "eat" , 3f, string.Empty, string.Empty, false);
												else GameControl.control.CreateTextPanel(new List<string>() { "text panel/i should flick this" }, "flick", 3f, string.Empty, string.Empty, false);
											}
											// Highlight the help menu for the player, should they intertwine with the booger too quickly.
											if (showHelp == true) ButtonHelp();
										}
									}
									// Otherwise, keep the booger far away from the nose and cancel breaking the booger off the nose.
									else
									{
										AnimatorStateInfo stateInfo = animatorHand.GetCurrentAnimatorStateInfo(0);
										breakTimer -= (Time.deltaTime / 2f);
										if (breakTimer < 0f) breakTimer = 0f;
										// breakTimer falls by 0.5 per second, so the recoil lasts
										// 2 seconds. Raising it to the 10th power snaps the booger
										// back early: after 0.2 s the weight is 0.9^10 ≈ 0.35 of
										// the stretch.
										float currentDistance = Mathf.Lerp(1f, breakDistance, Mathf.Pow(breakTimer, 10f));
										transBooger.localScale = new Vector3(Mathf.Lerp(1f, 0.25f, currentDistance / 4.6f), currentDistance, 1f);
										// If Ed is not blocking his mouth with his hand, allow the mouth to be open and show the booger.
										if (stateInfo.normalizedTime >= 1f && (stateInfo.IsName("idle") == true || stateInfo.IsName("flick") == true) && transHand.position.x > 0f && transHand.position.x < 1f) mouthOpenTarget = 0.5f;
										else mouthOpenTarget = 0f;
										// Wait one frame before resetting the booger in Ed's mouth, to prevent flash frames of Ed blinking.
										if (waitOneFrame == true)
										{
											waitOneFrame = false;
										}
										else
										{
											// If the booger is visible in Ed's mouth, enable the player to eat or flick the booger.
											if (mouthOpenTarget == 0.5f && stateInfo.normalizedTime >= 1f && (stateInfo.IsName("idle") == true || stateInfo.IsName("flick") == true))
											{
												if (GameControl.control.player1.GetButtonDown("Eat") == true)
												{
													boogerEaten = true;
													teethOpenTarget = 0f;
													StartCoroutine("Chew");
													// Detaching and parking the booger at (0, -5) leaves
													// it behind when the hand moves.
													transBooger.parent = null;
													transBooger.position = new Vector3(0f, -5f, 0f);
													if (eat[booger] == true) animatorSymbol.Play("symbol eat", 0, 0f);
													else animatorSymbol.Play("symbol flick", 0, 0f);
													// Indicate that the booger has been eaten.
													if (discovered[booger] == false)
													{
														if (eat[booger] == false) GameControl.control.CreateTextPanel(new List<string>() { "text panel/i'd rather flick it"}, "flick or eat", 2f, string.Empty, string.Empty, false);
													}
													else
													{
														if (eat[booger] == true)
														{
															score += 10;
															// Animate the score text.
															animatorCanvas.Play("score", 0, 0f);
														}
														else
														{
															GameControl.control.CreateTextPanel(new List<string>() { "text panel/i should have flicked it" }, "flick or eat", 2f, string.Empty, string.Empty, false);
															Strike();
														}
													}
													locTextScore.TermSuffix = ": " + score;
													locTextScore.SetTerm("score");
													discovered[booger] = true;
												}
											}
											// Otherwise, allow the player to flick the booger away.
											if (stateInfo.normalizedTime >= 1f && (stateInfo.IsName("idle") == true || stateInfo.IsName("flick") == true))
											{
												// A flick is two steps: a negative Flick axis starts
												// "pull back", and a positive axis after that clip
												// finishes starts "flick".
												if (GameControl.control.player1.GetAxis("Flick") < 0f)
												{
													waitOneFrame = true;
													animatorHand.Play("pull back", 0, 0f);
												}
											}
											if (stateInfo.normalizedTime >= 1f && stateInfo.IsName("pull back") == true && GameControl.control.player1.GetAxis("Flick") > 0f)
											{
												waitOneFrame = true;
												animatorHand.Play("flick", 0, 0f);
											}
										}
									}
								}
							}
						}
					}
					// Time to be spent looking at either the hand or the booger, whichever comes first.
					lookTimer -= Time.deltaTime;
					if (lookTimer < 0f)
					{
						// Look at the hand when it's up the nose, give up once outside.
						if (insideLeft == true || insideRight == true)
						{
							// The angle is limited to ±45°, so cosine keeps y positive and the
							// gaze points upward at length 0.5. At 30° the target is (0.25, 0.43).
							float dir = Random.Range(-45f,45f);
							Vector2 eye = new Vector2(Mathf.Sin(dir * Mathf.Deg2Rad), Mathf.Cos(dir * Mathf.Deg2Rad)) * 0.5f;
							lookTimer = Random.Range(0f, 1f); ;
							eyeLeftTarget = eye;
							eyeRightTarget = eye;
							eyeLeftTarget = new Vector2(eyeLeftTarget.x, Mathf.Abs(eyeLeftTarget.y));
							eyeRightTarget = new Vector2(eyeLeftTarget.x, Mathf.Abs(eyeLeftTarget.y));
						}
						else if (boogerCaught == true && boogerAttached == true)
						{
							// lookTimer is not reset here, so while a booger is attached this
							// recomputes every frame and tracks it. The result has length 1 / 1.5
							// ≈ 0.67.
							Vector2 eye = (new Vector2(transBooger.position.x, transBooger.position.y) - new Vector2(-1.81f, 1.7f)).normalized / 1.5f;
							eyeLeftTarget = eye;
							eyeRightTarget = eye;
						}
						// Otherwise, Ed is free to idle.
						else
						{
							// Scaling by a second random value biases idle glances towards the
							// centre.
							Vector2 look = Random.insideUnitCircle * Random.Range(0f, 1f);
							lookTimer = Random.Range(2f, 4f);
							eyeLeftTarget = look;
							eyeRightTarget = look;
						}
					}
					// Move the control variables towards their targets.
					mouthOpen = Mathf.SmoothDamp(mouthOpen, mouthOpenTarget, ref refMouthVelocity, 0.1f);
					teethOpen = Mathf.SmoothDamp(teethOpen, teethOpenTarget, ref refTeethVelocity, 0.1f);
					lipsChew = Mathf.SmoothDamp(lipsChew, lipsChewTarget, ref refChewVelocity, 0.2f);
					blinkLeft = Mathf.SmoothDamp(blinkLeft, blinkLeftTarget, ref refBlinkLeftVelocity, 0.05f);
					blinkRight = Mathf.SmoothDamp(blinkRight, blinkRightTarget, ref refBlinkRightVelocity, 0.05f);
					browLeft = Mathf.SmoothDamp(browLeft, browLeftTarget, ref refBrowLeftVelocity, 0.05f);
					browRight = Mathf.SmoothDamp(browRight, browRightTarget, ref refBrowRightVelocity, 0.05f);
					eyeLeft = Vector2.SmoothDamp(eyeLeft, eyeLeftTarget, ref refEyeLeftVelocity, 0.1f);
					eyeRight = Vector2.SmoothDamp(eyeRight, eyeRightTarget, ref refEyeRightVelocity, 0.1f);
					// bloodInc starts at 0.75 and loses 1/8 per second, reaching 0 after 6 s. That
					// gives about 2.25 units of height. The size is applied before the increase,
					// so it lags one frame.
					if (strikes == 0)
					{
						// Make the blood on Ed's mouth go higher.
						bloodRenderer.size = new Vector2(0.35f, bloodHeight);
						bloodHeight += bloodInc * Time.deltaTime;
						if (bloodInc > 0)
						{
							bloodInc -= Time.deltaTime / 8f;
							if (bloodInc < 0f) bloodInc = 0f;
						}
					}
				}
				// If the player presses escape, offer a text panel to quit with the minigame.
				GameControl.control.EscapeOptions(ButtonEscape);
			}
		}
	}
#endregion

#region ButtonControl
	void Strike()
	{
		// Reaching 0 stops all hand and booger input in Update, which requires strikes > 0.
		strikes--;
		locTextStrikes.TermSuffix = ": " + strikes;
		locTextStrikes.SetTerm("strikes");
		animatorCanvas.Play("strikes", 0, 0f);
		cinematicText.SetActive(true);
		if (strikes == 0)
		{
			bloodInc = 0.75f;
			bloodHeight = 0f;
			sourceFX.clip = audioLoser;
			sourceFX.Play();
			scriptCinematicText.loc.SetTerm("game over");
			// The hint panel is created just before Strike is called, so it is removed before the
			// game-over panel is shown.
			GameControl.control.RemoveTextPanel(1f);
			GameControl.control.CreateTextPanel(new List<string>() { "game over", "text panel/return to title screen" }, "flick or eat title", 0f, string.Empty, "ok", false);
		}
		else scriptCinematicText.loc.SetTerm("wrong action!");
	}

	void EnableBooger(bool left)
	{
		// (Re)set the booger back to its resting location on Ed's nose.
		boogerCaught = true;
		boogerAttached = true;
		breakTimer = Random.Range(1f, 3f);
		// Draw from the booger pool, which will increase at random.
		booger = Random.Range(0, boogerPool);
		// Determine how long until the pool has increased (4, 5, 6, 7, ...)
		addCounter--;
		if (addCounter == 0)
		{
			addMax++;
			if (boogerPool < spriteBoogers.Length) boogerPool++;
			addCounter = addMax;
		}
		// Order 6 with VisibleOutsideMask hides the booger behind the nostril mask until it is
		// pulled out.
		rendererBooger.sortingOrder = 6;
		rendererBooger.sprite = spriteBoogers[booger];
		rendererBooger.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
		boogerLeft = left;
		transBooger.transform.parent = transBoogerHand;
		transBooger.localPosition = Vector3.zero;
		// Centring the eyes gives a neutral gaze when a booger is first found.
		eyeLeftTarget = Vector2.zero;
		eyeRightTarget = Vector2.zero;
	}

	public void FlickBooger()
	{
		boogerFlicked = true;
		// Simulate Ed being an imperfect player of his own game, allow the flick to fail.
		if (Random.Range(0, 4) == 0)
		{
			boogerFlicked = false;
			return;
		}
		transBooger.parent = null;
		// The start is read after unparenting, so it is the world position the flight lerps from.
		boogerStartPosition = transBooger.position;
		boogerSplatPosition = new Vector2(Random.Range(-5f, 5f), Random.Range(-2f, 2f));
		rendererBooger.maskInteraction = SpriteMaskInteraction.None;
		// Order 11 without the mask draws the flicked booger above the face. Inside the nose it
		// used order 6 and was hidden by the mask.
		rendererBooger.sortingOrder = 11;
		sourceFX.clip = audioFlick;
		sourceFX.Play();
		if (eat[booger] == true) animatorSymbol.Play("symbol eat", 0, 0f);
		else animatorSymbol.Play("symbol flick", 0, 0f);
		// Indicate that the booger has been flicked.
		if (discovered[booger] == false)
		{
			// If the player never encountered this booger, tell them what would have been better.
			if (eat[booger] == true) GameControl.control.CreateTextPanel(new List<string>() { "text panel/i'd rather eat it" }, "flick or eat", 2f, string.Empty, string.Empty, false);
		}
		else
		{
			if (eat[booger] == true)
			{
				GameControl.control.CreateTextPanel(new List<string>() { "text panel/i should have eaten it" }, "flick or eat", 2f, string.Empty, string.Empty, false);
				Strike();
			}
			else
			{
				score += 10;
				// Animate the score text.
				animatorCanvas.Play("score", 0, 0f);
			}
		}
		// The score text is refreshed on every flick, scored or not.
		locTextScore.TermSuffix = ": " + score;
		locTextScore.SetTerm("score");
		discovered[booger] = true;
		StartCoroutine("Flick");
	}

	public void ButtonStart()
	{
		StartCoroutine("TitleToGame");
	}

	public void ButtonHelp()
	{
		// On first play, closing the help counts the booger in hand, or index 0 if none has been
		// caught yet, towards the log. It does not mark it in discovered.
		if (objectHelp.activeSelf == true && showHelp == true)
		{
			// If the player clicks continue on their first time playing this game, show a speech bubble. Reward them for helping Ed with his game design.
			showHelp = false;
			cinematicText.SetActive(true);
			objectHelpButton.SetActive(true);
			scriptCinematicText.loc.SetTerm("new booger discovered!");
			// Indicate this to Ed's log.
			boogersDiscovered++;
			GameControl.control.SetAchievements(EnumAchievementType.Boogers);
			// Tell the player what they should have done.
			if (eat[booger] == true) GameControl.control.CreateTextPanel(new List<string>() { "text panel/i should eat this" }, "eat", 3f, string.Empty, string.Empty, false);
			else GameControl.control.CreateTextPanel(new List<string>() { "text panel/i should flick this" }, "flick", 3f, string.Empty, string.Empty, false);
		}
		// This toggles on the current state: open help closes, closed help opens.
		if (objectHelp.activeSelf == true) animatorCanvas.Play("help (close)", 0, 0f);
		else
		{
			animatorCanvas.Play("help (open)", 0, 0f);
			// Display instructions on how to eat and flick boogers for the input device in control.
			if (GameControl.control.inputInControl == EnumPlatform.PC)
			{
				objectHelpFlickPC.SetActive(true);
				objectHelpEatPC.SetActive(true);
				objectHelpFlickConsole.SetActive(false);
				objectHelpEatXbox.SetActive(false);
				objectHelpEatPS4.SetActive(false);
				objectHelpEatSwitch.SetActive(false);
			}
			else if (GameControl.control.inputInControl == EnumPlatform.PS4)
			{
				objectHelpFlickPC.SetActive(false);
				objectHelpEatPC.SetActive(false);
				objectHelpFlickConsole.SetActive(true);
				objectHelpEatXbox.SetActive(false);
				objectHelpEatPS4.SetActive(true);
				objectHelpEatSwitch.SetActive(false);
			}
			else if (GameControl.control.inputInControl == EnumPlatform.Switch)
			{
				objectHelpFlickPC.SetActive(false);
				objectHelpEatPC.SetActive(false);
				objectHelpFlickConsole.SetActive(true);
				objectHelpEatXbox.SetActive(false);
				objectHelpEatPS4.SetActive(false);
				objectHelpEatSwitch.SetActive(true);
			}
			else
			{
				objectHelpFlickPC.SetActive(false);
				objectHelpEatPC.SetActive(false);
				objectHelpFlickConsole.SetActive(true);
				objectHelpEatXbox.SetActive(true);
				objectHelpEatPS4.SetActive(false);
				objectHelpEatSwitch.SetActive(false);
			}
		}
	}
#endregion

#region Co-Routines
	/// <summary>
	/// From the eat press to boogerEaten clearing takes about 3.3 s (0.2 + 4 × 0.4 of chewing, 1 s
	/// reaction, 0.5 s wobble). Input for a new booger stays blocked until then.
	/// </summary>
	private IEnumerator Chew()
	{
		mouthOpenTarget = 0f;
		yield return new WaitForSeconds(0.2f);
		for (int i = 0; i < 4; i++)
		{
			lipsChewTarget = 2f;
			sourceFX.clip = audioMouthOpen[Random.Range(0, audioMouthOpen.Length)];
			sourceFX.Play();
			yield return new WaitForSeconds(0.2f);
			lipsChewTarget = 0.5f;
			sourceFX.clip = audioMouthClose[Random.Range(0, audioMouthClose.Length)];
			sourceFX.Play();
			yield return new WaitForSeconds(0.2f);
		}
		teethOpenTarget = 1f;
		lipsChewTarget = 0.5f;
		blinkLeftTarget = 1f;
		blinkRightTarget = 1f;
		browLeftTarget = 10f;
		browRightTarget = -10f;
		sourceFX.clip = audioSwallow[Random.Range(0, audioSwallow.Length)];
		sourceFX.Play();
		// Determine what type of reaction to play based on whether or not the player performed the right or wrong action.
		if (eat[booger] == true)
		{
			yield return new WaitForSeconds(1f);
			sourceFX.clip = audioYummy[Random.Range(0, audioYummy.Length)];
			sourceFX.Play();
		}
		else
		{
			yield return new WaitForSeconds(1f);
			sourceFX.clip = audioEatBad[Random.Range(0, audioEatBad.Length)];
			sourceFX.Play();
		}
		// Wobble Ed's mouth.
		Vector2 mouthPosition = transMouth.position;
		for (int i = 0; i < 5; i++)
		{
			transMouth.position = mouthPosition + (Random.insideUnitCircle / 20f);
			yield return new WaitForSeconds(0.1f);
		}
		transMouth.position = mouthPosition;
		lipsChewTarget = 1f;
		blinkLeftTarget = -1f;
		blinkRightTarget = -1f;
		browLeftTarget = 0f;
		browRightTarget = 0f;
		boogerEaten = false;
		boogerCaught = false;
	}

	private IEnumerator Flick()
	{
		// The flight runs ten times faster than deltaTime, about 0.1 s. Lerp clamps, so the timer
		// dropping below 0 ends exactly at the splat point.
		float timer = 1f;
		do
		{
			timer -= Time.deltaTime * 10f;
			transBooger.transform.position = Vector2.Lerp(boogerSplatPosition, boogerStartPosition, timer);
			transBooger.transform.localScale = Vector2.Lerp(new Vector2(3f, 3f), Vector2.one, timer);
			yield return null;
		} while (timer > 0f);
		sourceFX.clip = audioSplat[Random.Range(0, audioSplat.Length)];
		sourceFX.Play();
		timer = 1f;
		do
		{
			timer -= Time.deltaTime;
			// The fourth root keeps the booger mostly opaque until late in the 1 s fade: at timer
			// 0.5 the alpha is about 0.84.
			rendererBooger.color = Color.Lerp(Color.clear, Color.white, Mathf.Pow(timer, 0.25f));
			yield return null;
		} while (timer > 0f);
		// Clearing these lets the next booger be found and input resume.
		boogerCaught = false;
		boogerFlicked = false;
		transBooger.transform.position = new Vector3(0f, -5f, 0f);
		transBooger.transform.localScale = Vector3.one;
		rendererBooger.color = Color.white;
	}

	/// <summary>
	/// title stays true until both fades finish. Update only watches for the start button while
	/// fading is false, so gameplay input waits for the full 2 s.
	/// </summary>
	private IEnumerator TitleToGame()
	{
		fading = true;
		// The discovery count is per session and restarts each time the game starts from the
		// title.
		boogersDiscovered = 0;
		imageFade.enabled = true;
		bloodRenderer.size = new Vector2(0.35f, 0f);
		float timer = 1f;
		do
		{
			timer -= Time.deltaTime;
			// The timer runs from 1 to 0, so alpha goes from 0 to 1 here (fade to black) and back
			// to 0 in the second loop.
			imageFade.color = new Color(0f, 0f, 0f, Mathf.Lerp(1f, 0f, timer));
			yield return null;
		} while (timer > 0f);
		titleScreen.SetActive(false);
		AudioManager.audioManager.Play("music flick play", 1f, false, false, 0, 0f);
		timer = 1f;
		do
		{
			timer -= Time.deltaTime;
			imageFade.color = new Color(0f, 0f, 0f, Mathf.Lerp(0f, 1f, timer));
			yield return null;
		} while (timer > 0f);
		title = false;
		imageFade.enabled = false;
		fading = false;
	}
#endregion

	/// <summary> Quit the game entirely. </summary>
	public void ButtonEscape()
	{
		GameControl.control.CreateTextPanel(new List<string>() { "text panel/quit flick or eat?" }, "flick or eat quit", 0f, "no", "yes", true);
	}
}
