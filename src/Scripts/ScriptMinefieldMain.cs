/*
 * Runs the minefield minigame: a title state waiting for Start, then levels where the player walks
 * Johnny across a field of mines that fade out before he is released. Awake registers the static M
 * instance that mines, the end point and the animator call into, routes audio sources through
 * shared mixers and shuffles music into a queue. CreateLevel rebuilds background objects and
 * mines, then starts StartSequence; KillJohnny and WinSequence end a run, the latter rebuilding
 * the next level behind a black fade. Three flags, waitToStart, lockJohnny and johnnyIsDead, gate
 * input in Update and decide which sequence may run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScriptMinefieldMain : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; mine, end point and animator scripts reach the controller through it.
	/// </summary>
	public static ScriptMinefieldMain M;

	public Localize locTextLevel;
	public Image imageBlackPanel;
	public SpriteRenderer boxRenderer;
	public Transform transformBackground;
	public AudioClip clipFootstep;
	public AudioClip clipExplode;
	public AudioClip clipCheer;
	public AudioClip clipTriggerEnd;

	public GameObject objectTitleScreen;
	public GameObject johnnyAlive;
	public GameObject johnnyDead;
	public GameObject objectFlare;
	public GameObject objectControlsGamepad;
	public GameObject objectControlsPC;

	public GameObject prefabObject;
	public GameObject prefabMine;
	public GameObject prefabJohnnyDead;
	
	public GameObject codePanel;
	
	public Animator animatorJohnny;
	public Animator animatorBackground;
	public Animator animatorCanvas;

	[System.Serializable]
	public struct MinefieldTheme
	{
		public Sprite background;
		public AudioClip ambience;
		public float volume;
		public Sprite[] objects;
	}
	public MinefieldTheme[] minefieldTheme;
	public int level = 0;
	/// <summary>
	/// Incremented before each level is built, and CreateLevel places up to mines + 2, so the first
	/// level gets 6 + 2 = 8 attempts. Escape and death reset it to 7, so the next first level gets
	/// 10.
	/// </summary>
	int mines = 5;

	enum EnumSourceType {Music, Ambient, FX}
	public AudioSource sourceMusic;
	public AudioSource sourceAmbient;
	public AudioSource sourceFX;
	public AudioSource sourceCheer;
	public List<AudioClip> clipMusic;
	public List<AudioClip> clipLose;
	public List<AudioClip> clipWin;
	
	/// <summary>
	/// lockJohnny blocks movement, waitToStart means the title is showing, and johnnyIsDead means
	/// the run has ended by death, win or escape.
	/// </summary>
	bool lockJohnny;
	bool waitToStart = true;
	bool johnnyIsDead;
	
	List<GameObject> prefabObjects = new List<GameObject>();
	List<GameObject> prefabMines = new List<GameObject>();
	List<SpriteRenderer> mineRenderers = new List<SpriteRenderer>();

	/// <summary>
	/// Round-robin playlist: PlayMusic dequeues a clip and re-enqueues it at the back.
	/// </summary>
	Queue musicQueue = new Queue();
	
	void Awake()
	{
		M = this;

		GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(() =>
		{
			ButtonEscape();
		});

		AudioManager.audioManager.audioSources[0].source.Stop();
		// Stopping and clearing the shared music source keeps it from playing over this scene's
		// own music.
		AudioManager.audioManager.audioSources[0].source.clip = null;
		
		sourceMusic.outputAudioMixerGroup = AudioManager.audioManager.mixerMusic;
		sourceAmbient.outputAudioMixerGroup = AudioManager.audioManager.mixerMusic;
		sourceFX.outputAudioMixerGroup = AudioManager.audioManager.mixerFX;
		sourceMusic.volume = 0.75f;

		sourceCheer.outputAudioMixerGroup = AudioManager.audioManager.mixerFX;
		sourceCheer.clip = clipCheer;

		clipMusic = GameControl.control.Shuffle(clipMusic);
		clipLose = GameControl.control.Shuffle(clipLose);
		clipWin = GameControl.control.Shuffle(clipWin);
		// The shuffled order is queued once, so tracks then repeat in that fixed order.
		for (int a = 0; a < clipMusic.Count; a++) musicQueue.Enqueue(clipMusic[a]);
	}

	void Start()
	{
		// Resets time scale in case an earlier scene left it changed.
		Time.timeScale = 1;
		GameControl.control.scenePrepared = true;
	}


    void Update()
    {
    	// All input is ignored while the screen is being resized.
    	if(GameControl.control.optionSettings.resizingScreen == false)
    	{
	    	// The frame right after the customize panel closes is skipped, so the press that
	    	// closed it is not read again here.
	    	if(PlayGlobal.customizePanelClosed)
	    	{
	    		PlayGlobal.customizePanelClosed = false;
	    	}
	    	else
	    	{
	    		if(codePanel.activeSelf)
	    		{
	    			// While the code panel is open, any of these four buttons closes it, which
	    			// releases WinSequence from its wait.
	    			if(GameControl.control.player1.GetButton("UI Accept") || GameControl.control.player1.GetButton("UI Cancel") || GameControl.control.player1.GetButton("Attack Left") || GameControl.control.player1.GetButton("Attack Right"))
	    			{
	    				CodePanelButton();
	    			}
	    		}
	    		else if(waitToStart)
				{
					// On the title screen, watches for the special input sequence.
					GameControl.control.SpecialCode("RLDU", "flick or eat");
					
					if(GameControl.control.inputInControl != EnumPlatform.PC)
					{
						if(GameControl.control.player1.GetButtonDown("UI Accept"))
						{
							ButtonStart();
						}
					}
				}
				else if(johnnyIsDead == false)
				{
					if(lockJohnny == false)
					{
						if(GameControl.control.inputInControl == EnumPlatform.PC)
						{
							Vector3 direction = Vector3.zero;
							// Right then left, and up then down, are checked in order, so holding
							// opposite keys leaves the later one in effect; speed is 2 units per
							// second per axis.
							if(GameControl.control.player1.GetButton("UI Right")) direction.x = Time.deltaTime * 2;
							if(GameControl.control.player1.GetButton("UI Left")) direction.x = -Time.deltaTime * 2;
							if(GameControl.control.player1.GetButton("UI Up")) direction.y = Time.deltaTime * 2;
							if(GameControl.control.player1.GetButton("UI Down")) direction.y = -Time.deltaTime * 2;
							johnnyAlive.transform.position += direction;
														
							if(GameControl.control.player1.GetButton("UI Up") || GameControl.control.player1.GetButton("UI Down") || GameControl.control.player1.GetButton("UI Left") || GameControl.control.player1.GetButton("UI Right"))
							{
								animatorJohnny.speed = 0.5f;
							}
							else
							{
								animatorJohnny.speed = 0;
							}
						}
						else
						{
							johnnyAlive.transform.position += new Vector3(GameControl.control.player1.GetAxis("UI Stick Horz Full"),GameControl.control.player1.GetAxis("UI Stick Vert Full")) * Time.deltaTime * 2;
							// Animation speed follows how far the stick is pushed, summed over
							// both axes and scaled by frame time.
							animatorJohnny.speed = (Mathf.Abs(GameControl.control.player1.GetAxis("UI Stick Horz Full")) + Mathf.Abs(GameControl.control.player1.GetAxis("UI Stick Vert Full"))) * Time.deltaTime * 100;
						}
						
						// Keeps Johnny inside the field; z is forced to 0.
						johnnyAlive.transform.position = new Vector3(Mathf.Clamp(johnnyAlive.transform.position.x,-5.6f,5.75f),Mathf.Clamp(johnnyAlive.transform.position.y, -3.15f, 3.15f),0);
					}
					else
					{
						animatorJohnny.speed = 0;
					}
				}


				// Runs every non-resizing frame, so a new track starts as soon as the current one
				// ends while Johnny is alive.
				PlayMusic();
				
				if(GameControl.control.inputInControl == EnumPlatform.PC)
				{
					objectControlsGamepad.SetActive(false);
					objectControlsPC.SetActive(true);
				}
				else
				{
					objectControlsGamepad.SetActive(true);
					objectControlsPC.SetActive(false);		
				}

				GameControl.control.EscapeOptions(() =>
				{
					ButtonEscape();
				});
			}
		}
    }


	/// <summary>
	/// Hides the cursor while playing when the mouse is right of x = -4.55 and the code panel is
	/// closed, and shows it otherwise on PC; gamepads always hide it.
	/// </summary>
	void LateUpdate()
    {
		if(GameControl.control.inputInControl == EnumPlatform.PC)
		{
			if(waitToStart == false)
			{
				if(Camera.main.ScreenToWorldPoint(Input.mousePosition).x > -4.55f && codePanel.activeSelf == false)
				{
					Cursor.visible = false;
					return;
				}
			}
			Cursor.visible = true;
		}
		else
		{
			Cursor.visible = false;
		}
    }	
	
	
	void CreateLevel(bool animateTitlescreen = true)
	{
		//determine theme
		int rand = Random.Range(0, minefieldTheme.Length);

		//destroy background objects
		for (int a = 0; a < prefabObjects.Count; a++) Destroy(prefabObjects[a]);
		prefabObjects.Clear();

		//create background objects
		GameObject go;
		// Integer Random.Range excludes 11, giving 3 to 10 objects.
		int objectCount = Random.Range(3, 11);
		for(int a = 0; a < objectCount; a++)
		{
			go = Instantiate(prefabObject,new Vector3(Random.Range(-6.4f,6.4f), Random.Range(-3.6f,3.6f),0), Quaternion.identity,transformBackground);
			go.GetComponent<SpriteRenderer>().sprite = minefieldTheme[rand].objects[Random.Range(0, minefieldTheme[rand].objects.Length)];
			
			prefabObjects.Add(go);
		}
		
		//background
		transformBackground.GetComponent<SpriteRenderer>().sprite = minefieldTheme[rand].background;
		
		//destroy mines
		for(int a = 0; a < prefabMines.Count; a++) Destroy(prefabMines[a]);
		prefabMines.Clear();
		mineRenderers.Clear();
		
		//init mines
		mines++;
		bool pass = false;
		Vector2 pos = Vector2.zero;
		// The first two mines sit on the top and bottom rows at y = 3 and y = -3; the rest are
		// random. Each gets up to 100 tries to land at least 0.76 units from every placed mine,
		// and is skipped if all tries fail.
		for(int a = 0; a < mines + 2; a++)
		{
			//100 attempts
			for(int b = 0; b < 100; b++)
			{
				pass = true;
				
				//sides
				if(a == 0)
				{
					pos = new Vector2(Random.Range(-3.8f,5f),3);
				}
				else if(a == 1)
				{
					pos = new Vector2(Random.Range(-3.8f,5f),-3);
				}
				//randoms
				else
				{
					pos = new Vector2(Random.Range(-3.8f,5f),Random.Range(-3f,3f));
				}
				
				//check that mines aren't too close
				for(int c = 0; c < prefabMines.Count; c++)
				{
					if(Vector2.Distance(pos, prefabMines[c].transform.position) < 0.76f)
					{
						pass = false;
						break;
					}
				}			
				
				if(pass == true)break;
			}
			
			//create mines
	    	if(pass == true)
	    	{
				go = Instantiate(prefabMine,pos, Quaternion.identity,transformBackground);
				prefabMines.Add(go);
				
				//add mines in list
				ScriptMine script = go.GetComponent<ScriptMine>();
				// Each mine adds its first two sprite renderers, which StartSequence fades out.
				mineRenderers.Add(script.spriteRenderers[0]);
				mineRenderers.Add(script.spriteRenderers[1]);
			}
		}
		
		//background sound
		sourceAmbient.clip = minefieldTheme[rand].ambience;
		sourceAmbient.volume = minefieldTheme[rand].volume;
		sourceAmbient.Play();
		
		//titlescreen
		if(animateTitlescreen)
		{
			// Skipped when called from WinSequence, which covers the rebuild with its own black
			// fade instead.
			animatorCanvas.Play("start game", 0, 0);
		}
		
		StartCoroutine("StartSequence");
	}
	public void ButtonStart()
	{
		// Set to 0 because StartSequence increments it, so the first level shows as 1.
		level = 0;
		waitToStart = false;
		CreateLevel();
		AudioManager.audioManager.Play("UI select");
	}
	
	public void PlaySound(AudioClip clip)
	{
		// Footsteps are matched by clip name and get a pitch between 0.75 and 1.25 for variety;
		// every other clip plays at normal pitch.
		if(clip.name == "clipFootstep")
		{
			sourceFX.pitch = Random.Range(0.75f,1.25f);
		}
		else
		{
			sourceFX.pitch = 1;
		}
		
		sourceFX.clip = clip;
		sourceFX.Play();
	}
	void PlayMusic()
	{
		if(sourceMusic.isPlaying == false && johnnyIsDead == false)
		{
			// Needs at least one music clip, since Dequeue on an empty Queue throws
			// InvalidOperationException.
			AudioClip clip = (AudioClip)musicQueue.Dequeue();
			sourceMusic.clip = clip;
			sourceMusic.Play();
			musicQueue.Enqueue(clip);
		}
	}
	
	public void ButtonEscape()
	{
		// On the title screen escape leaves the minigame; during play it drops back to the title
		// and resets the run.
		if(waitToStart)
		{
			GameControl.control.StartCoroutine("GotoState", "title");
		}
		else
		{
			level = 0;
			mines = 7;
			lockJohnny = true;
			waitToStart = true;
			// Marking Johnny dead stops movement and keeps PlayMusic from starting a track.
			johnnyIsDead = true;
			
			// Stops StartSequence, KillJohnny or WinSequence, all of which run on this component.
			StopAllCoroutines();
			sourceAmbient.Stop();
			animatorCanvas.Play("title", 0, 0);
		}
		
		AudioManager.audioManager.Play("UI click");
	}
	
	
	IEnumerator StartSequence()
	{
		//level
		level++;
		// The suffix is set before the term, so the level number is appended when the term is
		// applied.
		locTextLevel.TermSuffix = " " + level;
		locTextLevel.SetTerm("level");
		
		//Johnny
		lockJohnny = true;
		johnnyIsDead = false;
		johnnyAlive.SetActive(true);
		// Each level starts Johnny at the left edge, vertically centred.
		johnnyAlive.transform.position = new Vector3(-5.55f,0,0);

		//destroy corpse
		if(johnnyDead != null) Destroy(johnnyDead);

		//objects
		objectFlare.SetActive(false);
		
		//box color
		boxRenderer.color = Color.red;
		
		//animate background	
		animatorBackground.Play("idle", 0, 0);
		animatorJohnny.Play("walk");
		
		//pause
		yield return new WaitForSeconds(2);
		
		//mines
		float timer = 5;
		// Mines fade out over 5 seconds, with alpha equal to timer / 5; at 2.5 seconds left the
		// alpha is 0.5, and Lerp clamps the last frame to 0.
		do
		{
			timer -= Time.deltaTime;
			for(int a = 0; a < mineRenderers.Count; a++)
			{
				mineRenderers[a].color = new Color(1,1,1,Mathf.Lerp(0, 1, timer / 5));
			}
			yield return null;
		}
		while(timer > 0);
		
		//snap chains
		animatorBackground.Play("chains", 0, 0);
		AudioManager.audioManager.Play("chain");
		
		//done
		boxRenderer.color = Color.green;
		// Johnny can move only once the mines are invisible.
		lockJohnny = false;
	}
	
	IEnumerator KillJohnny()
	{
		//stop player
		lockJohnny = true;
		johnnyIsDead = true;
		
		//johnny goodbye
		johnnyAlive.SetActive(false);
		// The corpse spawns where Johnny stood, rotated 90 degrees; its ScriptJohnnyDead scatters
		// the parts.
		johnnyDead = Instantiate(prefabJohnnyDead, johnnyAlive.transform.position, Quaternion.Euler(0,0,90));
		PlaySound(clipExplode);
		sourceMusic.Stop();
		sourceAmbient.Stop();
		
		//pause
		yield return new WaitForSeconds(1);
		
		//taunt
		PlaySound(clipLose[Random.Range(0, clipLose.Count)]);
		animatorCanvas.Play("game over", 0, 0);
		yield return new WaitForSeconds(1);
		
		//wait
		bool pause = false;
		// Each frame the game over animation is replayed from 12/13.4 of its length, holding it on
		// that frame; the one frame where it is already past that point only sets pause. The loop
		// ends when the taunt has finished and at least 2.5 seconds have passed.
		float timer = 2.5f;
		do
		{
			timer -= Time.deltaTime;

			if(pause == false)
			{
				if(animatorCanvas.GetCurrentAnimatorStateInfo(0).normalizedTime > (12f/13.4f))
				{
					pause = true;
					yield return null;
					continue;
				}
			}
			animatorCanvas.Play("game over", 0, (12f/13.4f));
			yield return null;
		}
		while(sourceFX.isPlaying || timer > 0);
		
		//restart
		johnnyIsDead = false;
		PlayMusic();
		waitToStart = true;
		mines = 7;
		level = 0;
	}
	
	IEnumerator WinSequence()
	{
		// Ignores reaching the end point after Johnny has died or the run was escaped.
		if(johnnyIsDead)yield break;

		//stop player
		lockJohnny = true;
		johnnyIsDead = true;
		
		//stop music
		sourceMusic.Stop();
		sourceAmbient.Stop();
		
		//flare
		objectFlare.SetActive(true);
		
		//victory
		animatorJohnny.Play("cheer", 0, 0);
		animatorCanvas.Play("great", 0, 0);
		PlaySound(clipWin[Random.Range(0, clipWin.Count)]);
		sourceCheer.Play();

		//achievement
		GameControl.control.SetAchievements(EnumAchievementType.MinefieldStage);
		
		//wait
		float timer = 2;
		// Waits until the win clip ends and at least 2 seconds have passed.
		do
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		while(sourceFX.isPlaying || timer > 0);
		
		//special code
		if(level == 4)
		{
			codePanel.SetActive(true);
			do
			{
				yield return null;
			}
			while(codePanel.activeSelf);
		}
		
		//fade to black
		timer = 1;
		do
		{
			timer -= Time.deltaTime * 2;
			if(timer < 0)timer = 0;
			imageBlackPanel.color = new Color(0,0,0, Mathf.Lerp(1,0,timer));
			yield return null;
		}
		while(timer > 0);
		
		//reset level
		CreateLevel(false);
		
		//fade from black
		timer = 1;
		do
		{
			timer -= Time.deltaTime * 2;
			if(timer < 0)timer = 0;
			imageBlackPanel.color = new Color(0,0,0, Mathf.Lerp(0,1,timer));
			yield return null;
		}
		while(timer > 0);
	}
	
	public void CodePanelButton()
	{
		// Hiding the panel is what ends WinSequence's wait for it.
		codePanel.SetActive(false);
	}
}
