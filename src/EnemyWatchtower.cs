/*
 * A stationary enemy that turns its head toward the detection case object every frame and accepts
 * every case type. It can be killed only when forced, which plays smoke particles at the rotation
 * target and hides it before the base kill runs.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyWatchtower : Enemy
{
	public GameObject m_rotationTargetGO = null;
	public GameObject head = null;
	public GameObject detectionCase = null;

	public override bool IsCaseCompatible(CaseType _caseType)
	{
		return true;
	}

	void Update()
	{
		head.transform.LookAt(detectionCase.transform.position);
	}

	public override bool TryKill(bool forceKill)
	{
		if(forceKill)
		{
			FXManager.Instance.PlaySmoleParticles(m_rotationTargetGO.transform.position);
			m_rotationTargetGO.SetActive(false);
			return base.TryKill(forceKill);
		}

		return false;
	}

	private void UNetVersion()
	{

	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		bool dirty = false;

		dirty |= base.OnSerialize (writer, forceAll);

		return dirty;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{
		base.OnDeserialize (reader, initialState);
	}
}
