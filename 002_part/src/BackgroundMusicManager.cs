using UnityEngine;

/// <summary>
/// Plays the background music, an intro then a loop, while the ambient sound setting is on, and
/// fades its volume in and out.
/// </summary>
public class BackgroundMusicManager : MonoBehaviour
{
	public static BackgroundMusicManager Instance;

	public AudioSource MusicSource;
	public AudioClip IntroMusic;
	public AudioClip LoopMusic;

	private float m_MaxVolume = 1f;

	private bool m_Fading = false;
	private float m_FadeFrom;
	private float m_FadeTo;
	private float m_FadeDuration;
	private float m_FadeElapsed;

	void Awake()
	{
		Instance = this;
		m_MaxVolume = MusicSource.volume;
	}

	void Start()
	{
		CheckAmbientState();
	}

	void Update()
	{
		if (!m_Fading)
			return;

		// Unscaled, so slow motion does not slow the fade.
		m_FadeElapsed += Time.unscaledDeltaTime;
		MusicSource.volume = Mathf.Lerp(m_FadeFrom, m_FadeTo, m_FadeElapsed / m_FadeDuration);
		if (m_FadeElapsed >= m_FadeDuration)
		{
			m_Fading = false;
		}
	}

	/// <summary>
	/// Starts the music from its intro when the ambient setting is on and nothing plays; stops it
	/// when the setting is off.
	/// </summary>
	public void CheckAmbientState()
	{
		if (UserConfig.AmbiantSound)
		{
			if (!MusicSource.isPlaying)
			{
				PlayIntro();
			}
		}
		else
		{
			CancelInvoke("PlayLoop");
			MusicSource.Stop();
		}
	}

	private void PlayIntro()
	{
		if (IntroMusic == null)
		{
			PlayLoop();
			return;
		}
		MusicSource.loop = false;
		MusicSource.clip = IntroMusic;
		MusicSource.Play();
		Invoke("PlayLoop", IntroMusic.length);
	}

	public void PlayLoop()
	{
		MusicSource.loop = true;
		MusicSource.clip = LoopMusic;
		MusicSource.Play();
	}

	/// <summary>
	/// Goes straight to the loop; nothing starts while the ambient setting is off.
	/// </summary>
	public void SkipIntro()
	{
		CancelInvoke("PlayLoop");
		if (UserConfig.AmbiantSound)
		{
			PlayLoop();
		}
	}

	/// <summary>
	/// From silence to full volume in duration seconds.
	/// </summary>
	public void FadeInVolume(float duration)
	{
		FadeVolume(0f, m_MaxVolume, duration);
	}

	/// <summary>
	/// From the current volume to silence in duration seconds.
	/// </summary>
	public void FadeOutVolume(float duration)
	{
		FadeVolume(MusicSource.volume, 0f, duration);
	}

	private void FadeVolume(float from, float to, float duration)
	{
		m_FadeFrom = from;
		m_FadeTo = to;
		m_FadeDuration = Mathf.Max(duration, 0.0001f);
		m_FadeElapsed = 0f;
		MusicSource.volume = from;
		m_Fading = true;
	}
}
