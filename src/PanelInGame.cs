using UnityEngine;

/// <summary>
/// The run's screen; its mask is lifted once the run is shown.
/// </summary>
public class PanelInGame : Panel
{
	public static PanelInGame Instance;
	public GameObject Mask;

	void Awake()
	{
		Instance = this;
	}

	public void DisableMask()
	{
		Mask.SetActive(false);
	}
}
