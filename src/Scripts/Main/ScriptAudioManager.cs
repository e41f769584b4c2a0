/*
 * Central sound player reached through the static audioManager. Awake indexes the inspector's
 * named clip sets by name. Start builds a fixed pool of sources: three music, one voice and 24 FX,
 * each routed to its mixer group. Play looks a name up and queues voice clips for LateUpdate;
 * other sounds go to a source of the set's type. Update keeps music going on source 0 and pauses
 * it while source 1 plays. Hit maps martial-art styles through impactTable to miss, material,
 * flesh and pain cues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using System;
using System.Linq;
using Rewired;

[Serializable]
public class ClipSet
{
    public string name;
    public EnumSourceType sourceType;
    /// <summary>
    /// Index of the next clip; Play and Update advance it and wrap it to 0 when it reaches
    /// clips.Count.
    /// </summary>
    [HideInInspector]
    public int pointer;
    public float pitchMin = 1;
    public float pitchMax = 1;
    public float volume = 1;
    public List<AudioClip> clips = new List<AudioClip>();
}

/// <summary>
/// Pairs a pooled AudioSource with the sound type it serves. paused marks music that Update paused,
/// so it resumes instead of getting a new track.
/// </summary>
public class AudioSources
{ 
    public EnumSourceType sourceType;
    public AudioSource source;
    public bool paused;
    public AudioSources(EnumSourceType SourceType, AudioSource Source)
    {
        sourceType = SourceType;
        source = Source;
    }
}

public class AudioManager : MonoBehaviour
{
    public static AudioManager audioManager;
    public AudioMixer audioMixer;
    public AudioMixerGroup mixerMusic;
    public AudioMixerGroup mixerFX;
    public AudioMixerGroup mixerVoiceDuck;
    public AudioMixerGroup mixerMaster;
    public ClipSet[] clipSet;
    public List<AudioSources> audioSources = new List<AudioSources>();
    /// <summary>
    /// Maps a set name to its index in clipSet. It is filled once in Awake, so a duplicate name
    /// makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<string, int> audioTable = new Dictionary<string, int>();
    /// <summary>
    /// The source used by the last non-voice Play call, or null when no free source of that type
    /// was found.
    /// </summary>
    public AudioSource recentlyChosenAudioSource;
    /// <summary>
    /// One row per style naming its miss, material-hit and flesh-hit cues; row 0 is the fallback
    /// when Hit finds no row.
    /// </summary>
    [Serializable]
    public struct ImpactTable
    {
        public string name;
        public EnumMartialArt style;
        public string missSound;
        public string hitSoundMaterial;
        public string hitSoundFlesh;
    }
    public ImpactTable[] impactTable;
    /// <summary>
    /// The clip set Update draws further music tracks from; it is set whenever Play lands on source
    /// 0.
    /// </summary>
    public int musicClipSet;
    Queue<AudioClip> voiceQueue = new Queue<AudioClip>();
    
    private void Awake()
    {
        // Only the first instance registers and builds the table; a later instance keeps an empty
        // table, so its Play logs every name as broken.
        if (audioManager == null)
        {
            audioManager = this;

            for (int i = 0; i < clipSet.Length; i++)
            {
                audioTable.Add(clipSet[i].name, i);
            }
        }
    }
    private void Start()
    {
        // Pool order is fixed and relied on by index: 0 to 2 are music, 3 is voice, and 4 to 27
        // are FX.
        var source = gameObject.AddComponent<AudioSource>();
        audioSources.Add(new AudioSources(EnumSourceType.Music, source));
        source.outputAudioMixerGroup = mixerMusic;
        source = gameObject.AddComponent<AudioSource>();
        audioSources.Add(new AudioSources(EnumSourceType.Music, source));
        source.outputAudioMixerGroup = mixerMusic;
        source = gameObject.AddComponent<AudioSource>();
        audioSources.Add(new AudioSources(EnumSourceType.Music, source));
        source.outputAudioMixerGroup = mixerMusic;
        source = gameObject.AddComponent<AudioSource>();
        audioSources.Add(new AudioSources(EnumSourceType.Voice, source));
        source.outputAudioMixerGroup = mixerVoiceDuck;
        for (int i = 0; i < 24; i++)
        {
            source = gameObject.AddComponent<AudioSource>();
            audioSources.Add(new AudioSources(EnumSourceType.FX, source));
            source.outputAudioMixerGroup = mixerFX;
        }
        for (int i = 0; i < clipSet.Length; i++)
        {
            if (clipSet[i].name != "music all")
            {
                clipSet[i].clips = GameControl.control.Shuffle(clipSet[i].clips);
            }
        }
    }
    private void Update()
    {
        // While source 1 plays a clip, source 0 is paused and flagged. Once source 1 stops, source
        // 0 resumes if it was flagged. Otherwise, if it has a clip but has stopped, it takes the
        // next track. Example: with 3 clips and pointer 2, clips[2] plays and pointer wraps from 3
        // to 0.
        if (!PlayGlobal.stopMusic)
        {
            if (audioSources[1].source.clip != null && audioSources[1].source.isPlaying)
            {
                if (audioSources[0].source.isPlaying)
                {
                    audioSources[0].source.Pause();
                    audioSources[0].paused = true;
                }
            }
            else if (audioSources[0].source.clip != null && !audioSources[0].source.isPlaying)
            {
                if (audioSources[0].paused)
                {
                    audioSources[0].paused = false;
                    audioSources[0].source.UnPause();
                }
                else
                {
                    audioSources[0].source.clip = clipSet[musicClipSet].clips[clipSet[musicClipSet].pointer];
                    audioSources[0].source.Play();
                    clipSet[musicClipSet].pointer++;
                    if (clipSet[musicClipSet].pointer == clipSet[musicClipSet].clips.Count)
                    {
                        clipSet[musicClipSet].pointer = 0;
                    }
                }
            }
        }
    }
    private void LateUpdate()
    {
        // At most one voice clip starts per frame, and only when source 3 is silent, so queued
        // lines play back to back without cutting each other off.
        if (voiceQueue.Count > 0 && !audioSources[3].source.isPlaying)
        {
            AudioClip cue = voiceQueue.Dequeue();
            audioSources[3].source.clip = cue;
            audioSources[3].source.Play();
        }
    }
    /// <summary>
    /// pitchA scales FX pitch, forceSource picks a pool index and skips the search, and delay is in
    /// seconds; an unknown name is only logged.
    /// </summary>
    public void Play(string name, float pitchA = 1, bool loop = false, bool noPitchShift = false, int forceSource = -1, float delay = 0)
    {
        int clip = 0;
        if (audioTable.TryGetValue(name,out clip))
        {
            // Voice cues bypass the pool, pitch, loop, delay and pointer; a random clip is queued.
            if (clipSet[clip].sourceType == EnumSourceType.Voice)
            {
                AudioClip cue = clipSet[clip].clips[UnityEngine.Random.Range(0,clipSet[clip].clips.Count)];
                voiceQueue.Enqueue(cue);
                return;
            }
            int foundSource = -1;
            if (forceSource > -1)
            {
                foundSource = forceSource;
            }
            else
            {
                // This takes the first source of the matching type. An FX source must be idle, but
                // a music call takes source 0 even while it plays. When all 24 FX sources are
                // busy, the sound is dropped.
                for (int i = 0; i < audioSources.Count; i++)
                {
                    if (clipSet[clip].sourceType == audioSources[i].sourceType)
                    {
                        if (!audioSources[i].source.isPlaying || clipSet[clip].sourceType != EnumSourceType.FX)
                        {
                            foundSource = i;
                            break;
                        }
                    }
                }
            }
            if (foundSource > -1)
            {
                float randomPitch = UnityEngine.Random.Range(clipSet[clip].pitchMin, clipSet[clip].pitchMax);
                // Lerp clamps its input, so timeScale 0 gives 0.5 and 1 or more gives 1. Example:
                // pitchA 1, random pitch 1.1 and timeScale 0.01 give 1.1 × 0.505 ≈ 0.56.
                float timeScaleShift = Mathf.Lerp(0.5f, 1, Time.timeScale);
                if (noPitchShift || (clipSet[clip].sourceType == EnumSourceType.Music || clipSet[clip].sourceType == EnumSourceType.Voice))
                {
                    audioSources[foundSource].source.pitch = 1;
                }
                else
                {
                    audioSources[foundSource].source.pitch = pitchA * randomPitch * timeScaleShift;
                }
                GameControl.control.Shuffle(clipSet[clip].clips);
                audioSources[foundSource].source.clip = clipSet[clip].clips[clipSet[clip].pointer];
                audioSources[foundSource].source.volume = clipSet[clip].volume;
                if (delay > 0)
                {
                    audioSources[foundSource].source.PlayDelayed(delay);
                }
                else
                {
                    audioSources[foundSource].source.Play();
                }
                // Loop is cleared on non-looping calls, so a reused source stops repeating an
                // earlier looped clip.
                if (loop)
                {
                    audioSources[foundSource].source.loop = true;
                }
                else
                {
                    audioSources[foundSource].source.loop = false;
                }
                recentlyChosenAudioSource = audioSources[foundSource].source;
            }
            else
            {
                recentlyChosenAudioSource = null;
            }
            // The pointer advances even when the sound was dropped. At wrap-around only FX sets
            // get a reshuffled list.
            clipSet[clip].pointer++;
            if (clipSet[clip].pointer == clipSet[clip].clips.Count)
            {
                clipSet[clip].pointer = 0;
                if (clipSet[clip].sourceType == EnumSourceType.FX)
                {
                    clipSet[clip].clips = GameControl.control.Shuffle(clipSet[clip].clips);
                }
            }
            // Any call landing on source 0, forced or not, makes this set the playlist Update
            // continues with.
            if (foundSource == 0)
            {
                musicClipSet = clip;
            }
        }
        else
        {
            Debug.Log("broken audio cue: " + name);
        }
    }
    /// <summary>
    /// The style names are compared as text, so any style containing "Light" matches the first row
    /// whose style also contains "Light".
    /// </summary>
    public void Hit(EnumMartialArt attackingStyle, EnumMartialArt defendingStyle = EnumMartialArt.Miss, bool noFlesh = false, bool noPain = false, bool hitGround = false, bool noPitchShift = false)
    {
        int attacker = 0;
        for (attacker = 0; attacker < impactTable.Length; attacker++)
        {
            if (attackingStyle == impactTable[attacker].style || 
                (attackingStyle.ToString().Contains("Light") && impactTable[attacker].style.ToString().Contains("Light")))
            {
                break;
            }
        }
        // The loop ends at impactTable.Length when no row matched, so row 0 is used; the defender
        // search works the same way.
        if (attacker == impactTable.Length)
        {
            attacker = 0;
        }
        int defender = 0;
        for (defender = 0; defender < impactTable.Length; defender++)
        {
            if (defendingStyle == impactTable[defender].style ||
                (defendingStyle.ToString().Contains("Light") && impactTable[defender].style.ToString().Contains("Light")))
            {
                break;
            }
        }
        if (defender == impactTable.Length)
        {
            defender = 0;
        }
        if (defendingStyle == EnumMartialArt.Miss)
        {
            string clip = impactTable[attacker].missSound;
            bool no =  noPitchShift;
            Play(clip,1,false, no);
        }
        else if(defendingStyle == EnumMartialArt.GetHit)
        {
            // On GetHit, a non-Neutral attacker adds its material cue. A ground hit then adds thud
            // and skips flesh and pain; otherwise flesh plays unless noFlesh is set.
            if (attackingStyle != EnumMartialArt.Neutral)
            {
                string clip = impactTable[attacker].hitSoundMaterial;
                bool no = noPitchShift;
                Play(clip, 1, false, no);
            }
            if (hitGround)
            {
                string clip = "thud";
                bool no = noPitchShift;
                Play(clip, 1, false, no);
            }
            else if(!noFlesh)
            {
                if(attackingStyle == EnumMartialArt.Neutral)
                {
                    // perfect becomes true while any enemy is active, alive and outside the
                    // Background zone; only when none is left does a finisher voice replace the
                    // flesh cue.
                    bool perfect = false;
                    for (int i = 0; i < ScriptMain.SM.enemyList.Count; i++)
                    {
                        if (ScriptMain.SM.enemyList[i].actor.activeSelf &&
                            !ScriptMain.SM.enemyList[i].script.isDead &&
                            ScriptMain.SM.enemyList[i].script.zone != EnumZone.Background)
                        {
                            perfect = true;
                        }
                    }
                    if (!perfect)
                    {
                        // The integer Range excludes 15, so values 0 to 3 pick finisher 1, 4 times
                        // in 15.
                        if (UnityEngine.Random.Range(0,15) < 4)
                        {
                            Play("dux ryu finishers 1");
                        }
                        else
                        {
                            Play("dux ryu finishers 2");
                        }
                    }
                    else
                    {
                        string clip = impactTable[attacker].hitSoundFlesh;
                        bool no = noPitchShift;
                        Play(clip, 1, false, no);
                    }
                }
                else
                {
                    string clip = impactTable[attacker].hitSoundFlesh;
                    bool no = noPitchShift;
                    Play(clip, 1, false, no);
                }
                if (!noPain)
                {
                    string clip = "pain";
                    bool no = noPitchShift;
                    // Pain starts 0.2 seconds later through PlayDelayed.
                    Play(clip, 1, false, no, -1, 0.2f);
                }
            }
        }
        else
        {
            // For any other defending style, the attacker's material cue plays unless the defender
            // is Neutral, followed by the defender's material cue.
            if (defendingStyle != EnumMartialArt.Neutral)
            {
                string clip = impactTable[attacker].hitSoundMaterial;
                bool no = noPitchShift;
                Play(clip, 1, false, no);
            }
            string clip1 = impactTable[defender].hitSoundMaterial;
            bool no1 = noPitchShift;
            Play(clip1, 1, false, no1);
        }
    }
    /// <summary>
    /// This stops every pooled source flagged to loop, music included, and clears the flag.
    /// </summary>
    public void StopLoopingFX()
    {
        for (int i = 0; i < audioSources.Count; i++)
        {
            if (audioSources[i].source.loop)
            {
                audioSources[i].source.Stop();
                audioSources[i].source.loop = false;
            }
        }
    }
}
