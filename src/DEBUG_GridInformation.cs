/*
 * Debug overlay that inspects one grid case and does nothing unless DEBUG_ShowDebugInfo is set.
 * Without LeftShift, the inspected case follows the player's current grid case every frame.
 * Holding LeftShift lets the arrow keys step it by one case, and L emits a grid sound from it.
 * Each frame red rays are drawn out from the case's world position, and the Text fields show the
 * case's section, cache index, type and height.
 */
using UnityEngine;
using UnityEngine.UI;

public class DEBUG_GridInformation : MonoBehaviour {

	public bool DEBUG_ShowDebugInfo = false;

	public Vector3 GridPositionToDebug = Vector3.zero;

	public Text m_BlockName;
	public Text m_SectionName;
	public Text m_BlockGridPosition;
	public Text m_BlockType;
	public Text m_BlockHeight;

	public Vector3 BlockToInspect;

	public SoundLoudness DEBUG_SoundLoudness = SoundLoudness.MEDIUM;

	// Use this for initialization
	void Start () {
	
		// This runs even when debug info is off, so the fields are filled once at start.
		DisplayBlockInformation();
	}


	[ExecuteInEditMode]
	void Update () 
	{
		if (!DEBUG_ShowDebugInfo)
			return;

		//Check debug keys
		if(Input.GetKey(KeyCode.LeftShift))
		{
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				// Up and Down change z, while Left and Right change x; y is never changed by keys.
				GridPositionToDebug += new Vector3(0f,0f,1f);
				DisplayBlockInformation();
			}

			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				GridPositionToDebug += new Vector3(-1f,0f,0f);
				DisplayBlockInformation();
			}

			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				GridPositionToDebug += new Vector3(1f,0f,0f);
				DisplayBlockInformation();
			}

			if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				GridPositionToDebug += new Vector3(0f,0f,-1f);
				DisplayBlockInformation();
			}

			if(Input.GetKeyDown(KeyCode.L))
			{
				Debug.Log("MAKING SOUND from " + GridPositionToDebug);
				GridSound.MakeSound(DEBUG_SoundLoudness, GridPositionToDebug);
			}
		}
		else
		{
			// This overwrites any manual offset each frame, so stepped positions last only while
			// LeftShift is held.
			GridPositionToDebug = PlayerControl.Instance.CurrentGridCase;
		}

		//Draw a ray in that location
		Debug.DrawRay(GridElement.GetRealWorldPositionFromGridCase(GridPositionToDebug), 500f*Vector3.up, Color.red);
		Debug.DrawRay(GridElement.GetRealWorldPositionFromGridCase(GridPositionToDebug), 500f*Vector3.down, Color.red);
		Debug.DrawRay(GridElement.GetRealWorldPositionFromGridCase(GridPositionToDebug), 500f*Vector3.left, Color.red);
		Debug.DrawRay(GridElement.GetRealWorldPositionFromGridCase(GridPositionToDebug), 500f*Vector3.right, Color.red);
		Debug.DrawRay(GridElement.GetRealWorldPositionFromGridCase(GridPositionToDebug), 500f*Vector3.forward, Color.red);
		Debug.DrawRay(GridElement.GetRealWorldPositionFromGridCase(GridPositionToDebug), 500f*Vector3.back, Color.red);
		
		// Refreshed every frame, even when nothing moved.
		DisplayBlockInformation();
	}

	public void DisplayBlockInformation()
	{
		// The section is looked up by the case's z truncated to int.
		MapSection section = MapManager.Instance.GetMapSectionForZ((int)GridPositionToDebug.z);

		// Only the section label is null-checked, so the other three Text fields must be assigned.
		if(m_SectionName != null)
		{
			m_SectionName.text = section.name;
		}
		
		m_BlockGridPosition.text = GridPositionToDebug.ToString() + " (index: " + section.GetCacheIndexFromCasePosition(GridPositionToDebug).ToString() + ")";
		m_BlockType.text = MapManager.Instance.GetCaseType(GridPositionToDebug).ToString(); 
		m_BlockHeight.text = MapManager.Instance.GetCaseHeight(GridPositionToDebug).ToString(); 
	}
}
