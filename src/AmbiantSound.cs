using UnityEngine;

/// <summary>
/// The ambient loop of the level, played while the ambient sound setting is on.
/// </summary>
public class AmbiantSound : MonoBehaviour
{
	public static AmbiantSound Instance;

	public AudioSource AmbientSource;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		CheckAmbientState();
	}

	public void CheckAmbientState()
	{
		if (UserConfig.AmbiantSound)
		{
			if (!AmbientSource.isPlaying)
			{
				AmbientSource.loop = true;
				AmbientSource.Play();
			}
		}
		else
		{
			AmbientSource.Stop();
		}
	}
}
