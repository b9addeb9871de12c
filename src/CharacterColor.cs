using UnityEngine;

public class CharacterColor : Unlockable
{
	/// <summary>
	/// Material to use color
	/// </summary>
	public Material material;

	/// <summary>
	/// Mask color.
	/// </summary>
	public Color color;
	
	/// <summary>
	/// Special color.
	/// </summary>
	public Color specialColor;

	/// <summary>
	/// Forces full opacity on both colours whatever alpha was set in the inspector.
	/// </summary>
	void Awake()
	{
		color.a = 1;
		specialColor.a = 1;
	}
}
