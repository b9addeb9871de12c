using UnityEngine;

/// <summary>
/// A widget of UIGameplayController.m_Overlays, laid over the screens; m_Overlays[0] is the money
/// widget, moved in and out with the screens that show it.
/// </summary>
public class Overlay : MonoBehaviour
{
}
