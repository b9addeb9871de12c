using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the body part references of one wearable costume.
/// </summary>
public class PlayerCostume : MonoBehaviour {

	public GameObject m_Head;
	public GameObject m_Arm_L;
	public GameObject m_Arm_R;
	public GameObject m_Body;
	public List<Renderer> m_BodyRenderers = new List<Renderer>();


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Assigning .material gives each renderer its own material instance instead of changing the
	/// shared asset.
	/// </summary>
	public void ApplyMaterialToBodyRenderers(Material m)
	{
		foreach(Renderer r in m_BodyRenderers)
		{
			r.material = m;
		}
	}
}
