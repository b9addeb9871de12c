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

	/// <summary>
	/// LeanTween id of the running fade; -1 means none.
	/// </summary>
	private int ltFade = -1;

	void Awake()
	{
		Instance = this;
		m_MaxVolume = MusicSource.volume;
	}

	void Start()
	{
		CheckAmbientState();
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
		if (ltFade != -1)
		{
			LeanTween.cancel(ltFade);
		}
		MusicSource.volume = from;
		ltFade = LeanTween.value(gameObject, (float v) => { MusicSource.volume = v; }, from, to, duration).id;
	}
}
