/*
 * Runs a music player screen that steps through the clips of the shared clip set named "music all"
 * and draws a mirrored spectrum line of whatever is playing. Awake finds that clip set and wires
 * the back arrow button; Start silences the global music source and marks the scene ready. Update
 * redraws the 64-point line from spectrum data and maps gamepad buttons onto ButtonPlay,
 * ButtonBackward and ButtonForward, which the on-screen buttons can also call. The track index is
 * shared by the clip list and the names array, so the two must line up entry for entry.
 * ButtonEscape restores global music and returns to the survival state.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScriptMusicMain : MonoBehaviour 
{
	public Image imagePlay;
	public AudioSource audioSource;

	public LineRenderer lineRenderer;
	public Transform transStart;
	public Transform transEnd;
	/// <summary>
	/// Spectrum buffer filled each frame; GetSpectrumData needs a power-of-two length, and 64 also
	/// matches the line's point count.
	/// </summary>
	float[] samples = new float[64];
	public Sprite spritePlay;
	public Sprite spritePause;
	public float power;
	public float amplitude;
	/// <summary>
	/// Index of the "music all" entry in the audio manager's clip sets, found in Awake.
	/// </summary>
	int set;
	public TextMeshProUGUI text;
	/// <summary>
	/// Current track position, used for both the clip list and names.
	/// </summary>
	int index;
	/// <summary>
	/// Display titles matched to clips by index; it needs at least as many entries as the clip set
	/// has clips.
	/// </summary>
	public string[] names = new string[]
	{
		"Artemis by Mark Petrie",
		"The Forbidden City by Antti Markikainen",
		"Chromatica by Aurelleah",
		"Outta Control by Ras Kass, UltraMI and NSFW",
		"Outta Control by Ras Kass, UltraMI and NSFW (sensored)",
		"Puma Punka by Mark Petrie",
		"Blaze of Glory from Epic Score – APM",
		"The Fighter Within by Antti Markikainen",
		"Xian by Antti Markikainen",
		"Xian by Antti Markikainen REMIXED",
		"Deconstruction (Epic Rock Trailer) by Robert Slump",
		"Abysswalker (Intense) by Robert Slump",
		"Epic Dubstep Trailer by Robert Slump",
		"Goliath (Aggressive & Intense Hybrid Trailer) by Robert Slump",
		"Cluster by Jesse Valentine (F-777)",
		"Dark Angel (2012 HD Edition) by Jesse Valentine (F-777)",
		"Life is Awesome by Jesse Valentine (F-777)",
		"Sound of Infinity by Jesse Valentine (F-777)",
		"Shaolin Warrior Remix by Jesse Valentine (F-777)",
		"Unstoppable by Antti Markikainen",
		"Artist = Jesse Valentine (F-777)",
		"Fear of the Light by Pierre Langer",
		"Epic Drum Trailer by Mass Music Reproduction",
		"Epic Hybrid Rock Trailer by Mass Music Reproduction",
		"Stock Music",
		"Fighting Spirit by Saitama Saisyu (S.S.H.)",
		"Chinese Dance Machine 4 by Jesse Valentine (F-777)",
		"Fistful of Fury by Antti Markikainen",
		"Stock Music",
		"We Believe Ep. 2 (Special Trance Edition) by Jesse Valentine (F-777)",
		"Thermal by Evan King",
		"One Against the World by Antti Markikainen",
		"Divine Power Rock Mix by Pierre Langer",
		"They Fought As Legends from Epic Score – APM",
		"Adventure Trailer by Musical Wave",
		"China by DavidYAN",
		"Dragon Sphere by Jesse Valentine (F-777)",
		"Space by Sonic Sphere",
		"Chinese Dance Machine 2 (2007) by Jesse Valentine (F-777)",
		"Xian Full version by Antti Markikainen REMIXED",
		"Kung Fu YU by BBOSS",
		"Epic and Emotional by Robert Slump",
		"Dance of The GuZheng by Jesse Valentine (F-777)",
		"Freeze! Don’t Move! by Jesse Valentine (F-777)",
		"Training Complete by Jesse Valentine (F-777)",
		"Two Finger Death Punch by Saitama Saisyu (S.S.H.)",
		"Kung Fu Power by Saitama Saisyu (S.S.H.)",
		"Shanghai Lights by Jesse Valentine (F-777)",
		"Dance by VISIONSS",
		"Electronic Energy by S. H. Music",
		"Funky Dance Club Scene by Audionexus",
		"Tropical Inspiration by Sound Creator",
		"Tropical Positive by Sound Creator",
		"Tropical by Sound Creator",
		"Track by by Saitama Saisyu (S.S.H.)",
		"IRQ 0 SYSTEM CLOCK by Master Boot Record",
		"Burial Chamber by Saitama Saisyu (S.S.H.)",
		"Summer Tropical by Bransboynd",
		"I Wish by Saitama Saisyu (S.S.H.)",
		"Track by by Saitama Saisyu (S.S.H.)",
		"Hybrid Sci-Fi Horror Trailer by Titan Slayer",
		"Epic Rock Trailer by Titan Slayer",
		"Epic Rock Trailer 2 by Titan Slayer",
		"Action Suspense Theme by Hakaneriksson",
		"Terror Theme by Hakaneriksson",
		"Stick Fighter by Jukio “Kuabee” Kallio",
		"Lightbearer by Antti Markikainen",
		"Proceed With Caution by George Karpasitis, featuring Runson Willis III",
		"Legendary by Antti Markikainen"
	};

	void Awake()
	{
		// If no clip set is named "music all", set stays 0 and the first clip set is used.
		for (int a = 0; a < AudioManager.audioManager.clipSet.Length; a++)
		{
			if(AudioManager.audioManager.clipSet[a].name == "music all")
			{
				set = a;
				break;
			}
		}
		text.text = names[0];

		GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(() =>
		{
			ButtonEscape();
		});
	}

	void Start () 
	{	
		// Raising stopMusic before stopping the shared source tells other code not to restart
		// global music while this screen plays its own.
		PlayGlobal.stopMusic = true;
		AudioManager.audioManager.audioSources[0].source.Stop();

		// 32 points are drawn left to right and their mirror images fill the other 32.
		lineRenderer.positionCount = 64;
		GameControl.control.SetAchievements(EnumAchievementType.EnterMusic);
		GameControl.control.scenePrepared = true;
	}

	void Update ()
	{
		//waveform
		audioSource.GetSpectrumData(samples, 0, FFTWindow.BlackmanHarris);
		for (int a = 0; a < 32; a++)
		{
			//mirror left side onto right side
			lineRenderer.SetPosition(a, new Vector3(Mathf.Lerp(transStart.position.x, transEnd.position.x, a / 31f), transStart.position.y + Mathf.Pow(samples[32-a], power) * amplitude, 0));
			// The mirror point 63 - a runs from 2*end - start back to end, so the shape is
			// reflected around transEnd with the low bins meeting in the middle.
			lineRenderer.SetPosition(63 - a, new Vector3(Mathf.Lerp(transEnd.position.x + (transEnd.position.x - transStart.position.x), transEnd.position.x, a / 31f), transStart.position.y + Mathf.Pow(samples[32-a], power) * amplitude, 0));

		}
		
		// On PC the on-screen buttons are clicked instead, so gamepad buttons are only read for
		// other platforms.
		if(GameControl.control.inputInControl != EnumPlatform.PC)
		{
			if (GameControl.control.player1.GetButtonDown("UI Accept"))
			{
				ButtonPlay();
			}
			if (GameControl.control.player1.GetButtonDown("UI Left"))
			{
				ButtonBackward();
			}
			if (GameControl.control.player1.GetButtonDown("UI Right"))
			{
				ButtonForward();
			}
		}

		GameControl.control.EscapeOptions(() =>
		{
			ButtonEscape();
		});
	}

	public void ButtonPlay()
	{
		// The clip is reassigned before toggling so the play button always uses the current index.
		audioSource.clip = AudioManager.audioManager.clipSet[set].clips[index];

		// Toggles between playing and paused, switching the button sprite to match.
		if(audioSource.isPlaying == false)
		{
			audioSource.Play();
			imagePlay.sprite = spritePlay;
		}
		else
		{
			audioSource.Pause();
			imagePlay.sprite = spritePause;
		}
	}
	public void ButtonForward()
	{
		// Remember whether music was playing, so switching tracks keeps playing only if it was
		// already on.
		bool play = audioSource.isPlaying;
		index++;
		// Wraps from the last clip back to the first.
		if(index == AudioManager.audioManager.clipSet[set].clips.Count)
		{
			index = 0;
		}
		audioSource.clip = AudioManager.audioManager.clipSet[set].clips[index];
		text.text = names[index];	
		if(play) audioSource.Play();
	}
	public void ButtonBackward()
	{
		bool play = audioSource.isPlaying;
		index--;
		// Stepping back from the first clip wraps to the last.
		if(index == -1)
		{
			index = AudioManager.audioManager.clipSet[set].clips.Count - 1;
		}
		audioSource.clip = AudioManager.audioManager.clipSet[set].clips[index];
		text.text = names[index];	
		if(play) audioSource.Play();
	}

	public void ButtonEscape()
	{
		// Clears the flag set in Start so global music may resume after leaving.
		PlayGlobal.stopMusic = false;
		GameControl.control.StartCoroutine("GotoState", "survival");
		AudioManager.audioManager.Play("UI click");
	}
}
