/*
 * Plays interface and game sounds through the one AudioSource on this object, reached through the
 * static Instance set in Awake. The play methods do nothing while the SoundFX setting is off or
 * the clip is null. Update ties the source's pitch to the time scale, so every sound on it slows
 * with slow motion.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    //-----------------------------------------------------
    public static SoundManager Instance;
    /// <summary>
    /// Found in Awake with GetComponent, so the object needs an AudioSource; it carries one-shots
    /// and the looping clip alike.
    /// </summary>
    private AudioSource MenuSoundAudioSource;
    public List<AudioClip> MissionStartSounds = new List<AudioClip>();

    //-----------------------------------------------------
    [Header("Misc Sounds")]
    public AudioClip OrbRainSound;
    public AudioClip CarouselClickSound;
    public AudioClip ShakeSound;
    public AudioClip AddMoneySound;
    public AudioClip DailyChallengeComplete;
    public AudioClip ChestOpenSound;
    public AudioClip PowerUpSound;
    public AudioClip TeleportSound;
    public AudioClip ScreenshotSound;
    public AudioClip OrbBonusSound;
    public AudioClip SecondChanceSound;
    public AudioClip EpicDrums;


    [Header("Enemy Sounds")]
    public AudioClip Basic_Move;
    public AudioClip Statue_Move;
    public AudioClip ArmoredHit;

    [Header("Power Up Sounds")]
    public AudioClip CamoStart;
    public AudioClip CamoEnd;
    public AudioClip CloneStart;
    /// <summary>
    /// The int Random.Range excludes its upper bound, so any index from 0 to Count-1 can come up;
    /// the list must hold at least one clip.
    /// </summary>
    public AudioClip MissionStartSound { get { return MissionStartSounds[Random.Range(0, MissionStartSounds.Count)]; } }

    //-----------------------------------------------------
    private void Awake()
    {
        // The last SoundManager to run Awake becomes Instance.
        SoundManager.Instance = this;
        MenuSoundAudioSource = GetComponent<AudioSource>();
    }

    float m_Pitch = 1f;
    public void SetPitch(float p){
        m_Pitch = p;
    }

    /// <summary>
    /// Pitch follows Time.timeScale every frame, times the SetPitch value, so slow motion also
    /// lowers the pitch.
    /// </summary>
    void Update(){
        MenuSoundAudioSource.pitch = Time.timeScale * m_Pitch;
    }

    public void Play(AudioClip clip)
    {
        if(!UserConfig.SoundFX)
            return;

        if (MenuSoundAudioSource != null && clip != null)
        {
            MenuSoundAudioSource.PlayOneShot(clip);
        }
    }



    public void PlayInLoop(AudioClip clip){
        if(!UserConfig.SoundFX)
            return;

        if (MenuSoundAudioSource != null && clip != null){
            // This sets the source's own clip, which PlayOneShot leaves alone, so one-shot effects
            // can still sound over the loop.
            MenuSoundAudioSource.loop = true;
            MenuSoundAudioSource.clip = clip;
            MenuSoundAudioSource.Play();
        }
    }

    /// <summary>
    /// Works even while SoundFX is off, so a loop can always be stopped.
    /// </summary>
    public void StopLooping(){
        MenuSoundAudioSource.loop = false;
        MenuSoundAudioSource.Stop();
    }

    public void PlayAtVolume(AudioClip clip, float volume)
    {
        if(!UserConfig.SoundFX)
            return;

        if (MenuSoundAudioSource != null && clip != null)
        {
            // volume scales the source's own volume for this one clip only.
            MenuSoundAudioSource.PlayOneShot(clip, volume);
        }
    }

}
