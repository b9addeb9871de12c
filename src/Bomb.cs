using UnityEngine;

/// <summary>
/// A bomb on the grid. Detonate tells every listener (the guards) where it blew and how far it
/// reaches, in grid cases, then the bomb is gone.
/// </summary>
public class Bomb : GridElement
{
	public delegate void BombDetonated(int x, int y, int z, int blastRadius);
	public static event BombDetonated OnDetonation;

	/// <summary>
	/// Static event outlives scenes; clearing it drops handlers held by destroyed guards.
	/// </summary>
	public static void ClearEventListeners()
	{
		OnDetonation = null;
	}

	public int BlastRadius = 2;
	public AudioClip m_ExplosionSound;

	public void Detonate()
	{
		Vector3 gridCase = CurrentGridCase;

		FXManager.Instance.PlayEnemyKillParticles(transform.position);
		FXManager.Instance.HeavyScreenShake();
		SoundManager.Instance.Play(m_ExplosionSound);

		if (OnDetonation != null)
		{
			OnDetonation((int)gridCase.x, (int)gridCase.y, (int)gridCase.z, BlastRadius);
		}

		Destroy(gameObject);
	}
}
