using UnityEngine;

/// <summary>
/// Medals are odd objectives that the player maight do or not during his running session
/// while having some fun or facing dangers.
/// There is no particular reward related to medals : They are just collectible trophies.
/// </summary>
public class Medal {

	public int nbObtained = 0;

	public string name = "unnamed medal";
	public string description = "?"; // No description for medals : they should be self-explanatory enough.

	/// <summary>
	/// Init runs from the base constructor, before a subclass constructor body, so subclass fields
	/// set there are not yet assigned inside Init.
	/// </summary>
	public Medal(string name) // Constructor
	{
		this.name = name;
		nbObtained = 0;
		Init();
	}

	// This method initialize the events listning for this medal
	public virtual void Init()
	{

	}
	
	// This method reset the values of the medal (at the begining of every game session)
	public virtual void Reset()
	{

	}

	// This method earn the medal to the player and register it to the MedalManager.
	public virtual void Earn()
	{
		// Registration happens before Reset, so a medal can be earned again in the same run once
		// its counter refills.
		MedalsManager.Instance.EarnMedal(this);
		nbObtained++;
		Reset();
	}
}
