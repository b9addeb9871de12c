using UnityEngine;

/// <summary>
/// Sounds made on the grid. The guards listen to OnSoundPlay and hear a sound when they are no
/// farther than its loudness, in grid cases.
/// </summary>
public static class GridSound
{
	public delegate void SoundPlayed(SoundLoudness loudness, int x, int y, int z);
	public static event SoundPlayed OnSoundPlay;

	/// <summary>
	/// gridCase is a grid case, not a world position.
	/// </summary>
	public static void MakeSound(SoundLoudness loudness, Vector3 gridCase)
	{
		if (OnSoundPlay != null)
		{
			OnSoundPlay(loudness, (int)gridCase.x, (int)gridCase.y, (int)gridCase.z);
		}
	}
}
