/*
 * Drives Time.timeScale toward a target, either for a timed slowdown from StartSlowMoEffect or for
 * toggled slow motion from EnableSlowMo and DisableSlowMo. Each sets a target, a transition start
 * and a duration, and Update eases the scale toward the target measured in real time, so the
 * easing is not itself slowed. Timed slowdowns show the kill vignette, which Update hides when the
 * end time passes and the target goes back to 1. While the toggle is on, forceToggle makes
 * StartSlowMoEffect return at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    //-----------------------------------------------------
    public static TimeManager Instance;

    public float DefaultTransitionDuration = 0.5f;
    private float m_TransitionDuration = 0.5f;

    private float m_TargetTimeScale = 1.0f;
    private float m_TransitionStartTime;

    private bool m_TemporarySlowDown = false;
    private float m_TemporaryEndTime;

    public AudioClip m_AccelerateSoundEffect;
    public List<AudioClip> m_SlowMoSoundEffects = new List<AudioClip>();
    private int index = 0;

    public float SlowedTimeScale = 0.25f;
    public float SlowMoMaxFrequency = 5f;

    public AudioClip SlowMoSoundEffect { get { 
            // Each read adds a random step of 1 to Count-1 and wraps, so with two or more clips
            // the previous one is never repeated; for Count 3 and index 0 the next index is 1 or
            // 2. The list must not be empty.
            index += Random.Range(1, m_SlowMoSoundEffects.Count);
            index %= m_SlowMoSoundEffects.Count;
            return m_SlowMoSoundEffects[index];
        } }

    //-----------------------------------------------------
    private void Awake()
    {
        TimeManager.Instance = this;
    }

    //-----------------------------------------------------
    void Start()
    {
        Time.timeScale = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if(m_TemporarySlowDown == true)
        {
            // Checked against real time because game time itself runs slowed.
            if(Time.realtimeSinceStartup > m_TemporaryEndTime)
            {
                m_TargetTimeScale = 1f;
                m_TransitionStartTime = Time.realtimeSinceStartup;
                m_TemporarySlowDown = false;

                FXManager.Instance.HideVignetteKill();
            }
        }

        if (Time.timeScale != m_TargetTimeScale)
        {
            // t is the fraction of the transition elapsed in real time; Lerp clamps it at 1, where
            // the scale lands exactly on the target. Since each frame lerps from the current
            // scale, the approach is faster than linear: with 0.5 s elapsed out of 1 s, t = 0.5
            // closes half the remaining gap in that one frame.
            float t = (Time.realtimeSinceStartup - m_TransitionStartTime) / m_TransitionDuration;
            Time.timeScale = Mathf.Lerp(Time.timeScale, m_TargetTimeScale, t);
        }
    }

    //-----------------------------------------------------
    public void StartSlowMoEffect(float timescale, float duration)
    {
        StartSlowMoEffect(timescale, duration, DefaultTransitionDuration);
    }

    public void StartSlowMoEffect(float timescale, float duration, float transitionDuration)
    {
        // Ignore slowmo while slow motion is forced on
        if(forceToggle)
            return;

        m_TemporarySlowDown = true;

        // A zero duration becomes one second, so the slowdown does not end on the next frame.
        if (duration == 0f)
        {
            duration = 1f;
        }

        m_TransitionStartTime = Time.realtimeSinceStartup;
        m_TransitionDuration = transitionDuration;

        m_TargetTimeScale = timescale;
        m_TemporaryEndTime = Time.realtimeSinceStartup + duration;

        SoundManager.Instance.Play(SlowMoSoundEffect);

        FXManager.Instance.ShowVignetteKill();

    }

    public void ToggleSlowMotion(){
        if(isOn){
            DisableSlowMo();
        }else{
            EnableSlowMo();
        }
    }

    /// <summary>
    /// Clears any timed slowdown, hiding its vignette, so its expiry check cannot put the speed
    /// back to 1 while the toggle is on.
    /// </summary>
    public void EnableSlowMo(){
        forceToggle = true;

        if (m_TemporarySlowDown)
            FXManager.Instance.HideVignetteKill();
        m_TemporarySlowDown = false;
        m_TransitionDuration = DefaultTransitionDuration;
        m_TransitionStartTime = Time.realtimeSinceStartup;

        m_TargetTimeScale = SlowedTimeScale;

        SoundManager.Instance.Play(SlowMoSoundEffect);
        isOn = true;

    }
    /// <summary>
    /// m_TemporarySlowDown is not touched here, and the vignette is hidden when a timed slowdown
    /// expires or EnableSlowMo clears it.
    /// </summary>
    public void DisableSlowMo(){
        forceToggle = false;

        m_TransitionDuration = DefaultTransitionDuration;
        m_TransitionStartTime = Time.realtimeSinceStartup;
        m_TargetTimeScale = 1f;

        SoundManager.Instance.Play(m_AccelerateSoundEffect);
        isOn = false;
    }


    bool isOn = false;
    bool forceToggle = false;
}
