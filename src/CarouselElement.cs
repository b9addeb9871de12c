/* 
 * Description: Class handling elements of Carousels. 
 * Used when a Carousel scrolls through the horizontal axis.
 */
 
using UnityEngine;

/// <summary>
/// Each frame, shrinks the element (and optionally lowers it) by its horizontal distance from the
/// carousel centre.
/// </summary>
public class CarouselElement : MonoBehaviour 
{
	/** The central X position of the carousel. */	[HideInInspector] public Transform m_CarouselCenter;
	/** The name of this element. */				public string Name;
	/** The X distance after what the element loses its highlight. */	[HideInInspector] public float MaxDistance = 10.0f;
	/** The scale of the element when highlighted. */	[HideInInspector] public float HighlightedScale = 1.0f;
	/** The normal scale of an element. */				[HideInInspector] public float NormalScale = 0.5f;
	public bool UpdateLocalY = false;
	public float HighlightedY = -1.8f;
	
	protected bool currentHighlightState = false;
	
	void Update()
	{
		//Set scale according to the distance
		float scale = HighlightedScale - (Mathf.Min(Mathf.Abs(transform.position.x - m_CarouselCenter.position.x) / MaxDistance, 1.0f)) * NormalScale;
		transform.localScale = new Vector3(scale,scale,scale);
		
		if (UpdateLocalY)
		{
			// Rises by up to one unit from HighlightedY. A distance of 5 out of 10 gives -1.3 with
			// the default.
			float y = Mathf.Min(Mathf.Abs(transform.position.x - m_CarouselCenter.position.x) / MaxDistance, 1.0f) * 1.0f + HighlightedY;
			transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
		}
	}
}
