using UnityEngine;

/// <summary>
/// A screen of UIGameplayController.m_Screens: whether the money overlay comes with it (raised or
/// not) and the sound it slides in with instead of a random transition sound.
/// </summary>
public class Panel : MonoBehaviour
{
	public bool ShowMoneyWidget = false;
	public bool OffsetMoneyWidget = false;
	public AudioClip OverrideSwipeInSound = null;
}
