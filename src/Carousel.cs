/* 
 * Description: Class handling carousels. 
 * Offers scroll snapping, and function registration for value changed callbacks.
 */

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// Snaps a horizontal ScrollRect so one element sits at the centre, and reports when the centred
/// element changes.
/// </summary>
public class Carousel : MonoBehaviour 
{
	/** The scroll rect in which to snap. */					public ScrollRect m_ScrollRect;
	/** The minimum velocity to activate snapping. */			public float MinimumVelocityBeforeSnapping;
	/** The carousel's center (usually the parent's center). */	public Transform m_CarouselCenter;
	/** The highlight scale. */									public float HighlightedScale = 1.0f;
	/** The normal scale. */									public float NormalScale = 0.5f;
	/** The maximum scale distance from highlight scale. */		public float MaxDistance = 10;
	/** The text displaying the current element name. */		public Text m_ElementName;
	/** Transition time for the Snap. */						public float SnapDuration = 0.5f;
	/** Wether should we snap to the closest value. */			public bool SnapToClosest = false;
	
	/** List of elements in the Carousel. */					public List<CarouselElement> m_ElementsInCarousel = new List<CarouselElement>();
	/** The function event to be called when a new value has been selected. */ 			public Action ValueChanged;
	/** The id of the currently highlighted Carousel Element. */ 		public int HighlightedElementIndex = 0;
	
	/** Wether the current situation is snappable. */
	private bool snappable = false;
	/** The previous frame id of the currently highlighted element. */
	public int lastHighlightedElementIndex = 0;
	private int SnapLTid;
	
	void Start()
	{
		// Carousel settings overwrite each element's own values, so tune them here, not on the
		// elements.
		foreach(CarouselElement element in m_ElementsInCarousel)
		{
			element.m_CarouselCenter = m_CarouselCenter;
			element.MaxDistance = MaxDistance;
			element.NormalScale = NormalScale;
			element.HighlightedScale = HighlightedScale;
		}
	}
	
	/** Function to be called when a new value is selected. */
	public void OnValueChanged(Vector2 nv)
	{
		// Rounds the normalized scroll position to the nearest index. With 5 elements and x = 0.6:
		// 0.6 * 4 + 0.5 = 2.9, giving index 2.
		HighlightedElementIndex = (int)(Mathf.Clamp01(nv.x) * (m_ElementsInCarousel.Count - 1) + 0.5f);
		// Sound, name and callback fire only when the index changes, not on every scroll event.
		if (HighlightedElementIndex != lastHighlightedElementIndex)
		{
			lastHighlightedElementIndex = HighlightedElementIndex;
			if (m_ElementName != null)
				m_ElementName.text = m_ElementsInCarousel[HighlightedElementIndex].Name;
			SoundManager.Instance.Play(SoundManager.Instance.CarouselClickSound);
			if (ValueChanged != null)
				ValueChanged();
		}
	}
	
	/** Function to update the enabled state of the carousel objects. */
	public void SetCarouselState(bool enabled)
	{
		// Element components stay off until the highlighted element has finished growing. Their
		// Update sets the scale every frame and would override the tween.
		if (enabled)
		{
			for (int i = 0; i < m_ElementsInCarousel.Count; i++)
			{
				m_ElementsInCarousel[i].gameObject.SetActive(true);
				if (i != HighlightedElementIndex)
				{
					LeanTween.scale(m_ElementsInCarousel[i].gameObject, new Vector3(NormalScale,NormalScale,NormalScale), 0.25f);
				}
				else
				{
					LeanTween.scale(m_ElementsInCarousel[i].gameObject, new Vector3(HighlightedScale,HighlightedScale,HighlightedScale), 0.25f).setOnComplete(
					(x) => 
					{ 
						foreach(CarouselElement elem in m_ElementsInCarousel)
						{
							elem.enabled = true; 
						}
					});
				}
			}
		}
		else 
		{
			for (int i = 0; i < m_ElementsInCarousel.Count; i++)
			{
				// Disabled first so the shrink tween is not overwritten by the element's own
				// scaling. The highlighted element keeps its size and stays visible.
				m_ElementsInCarousel[i].enabled = false;
				if (i != HighlightedElementIndex)
				{
					LeanTween.scale(m_ElementsInCarousel[i].gameObject, Vector3.zero, 0.25f);
				}
			}
		}
	}
	
	/** Start the snapping process. */
	public void TrySnap()
	{
		// Left true if the scroll is still too fast to snap.
		snappable = true;
		float velocity = m_ScrollRect.velocity.x;
		if (Mathf.Abs(velocity) < MinimumVelocityBeforeSnapping)
		{
			SoundManager.Instance.Play(SoundManager.Instance.CarouselClickSound);
			snappable = false;
			// A negative horizontal velocity snaps to the next element and a positive one to the
			// previous; no velocity, or SnapToClosest set, snaps to the closest.
			if (SnapToClosest || velocity == 0)
				SnapToClosestValue();
			else if (velocity <= 0)
				SnapToNext();
			else
				SnapToPrevious();
		}
	}
	
	/** Snap to the closest existing value (either ccw or cw). */
	public void SnapToClosestValue()
	{
		// Cancels any running snap so two tweens never drive the scroll position at once.
		LeanTween.cancel(SnapLTid);
		// Zeroing the velocity stops ScrollRect inertia from fighting the tween.
		m_ScrollRect.velocity = Vector2.zero;
		float currentValue = m_ScrollRect.horizontalNormalizedPosition;
		// Distance between neighbouring elements in normalized space. With 5 elements this is
		// 0.25; a single element takes the whole scroll, 1.
		float UnitValue = 1.0f/Mathf.Max(1, m_ElementsInCarousel.Count - 1);

		int RoundedValue = (int)(currentValue / UnitValue);
		float ccwVal = RoundedValue * UnitValue;
		float cwVal = (RoundedValue + 1) * UnitValue;
		
		// At 0.6 with a step of 0.25, the neighbours are 0.5 and 0.75. The gaps are 0.1 and 0.15,
		// so it snaps to 0.5. A tie goes to the higher value.
		if (currentValue - ccwVal < cwVal - currentValue)
		{
			SnapLTid = LeanTween.value(gameObject, setScroll, currentValue, ccwVal, SnapDuration).id;
		}
		else
		{
			SnapLTid = LeanTween.value(gameObject, setScroll, currentValue, cwVal, SnapDuration).id;
		}
	}

	public void SnapToPrevious()
	{
		LeanTween.cancel(SnapLTid);
		m_ScrollRect.velocity = Vector2.zero;
		float currentValue = m_ScrollRect.horizontalNormalizedPosition;
		float UnitValue = 1.0f/Mathf.Max(1, m_ElementsInCarousel.Count - 1);

		int RoundedValue = (int)(currentValue / UnitValue);
		float ccwVal = RoundedValue * UnitValue;
		
		SnapLTid = LeanTween.value(gameObject, setScroll, currentValue, ccwVal, SnapDuration).id;
	}

	public void SnapToNext()
	{
		LeanTween.cancel(SnapLTid);
		m_ScrollRect.velocity = Vector2.zero;
		float currentValue = m_ScrollRect.horizontalNormalizedPosition;
		float UnitValue = 1.0f/Mathf.Max(1, m_ElementsInCarousel.Count - 1);

		int RoundedValue = (int)(currentValue / UnitValue);
		// The last element has no next one: the scroll stays at its end, 1.
		float cwVal = Mathf.Min((RoundedValue + 1) * UnitValue, 1f);
		
		SnapLTid = LeanTween.value(gameObject, setScroll, currentValue, cwVal, SnapDuration).id;
	}
	
	/** Scroll function to be called by LeanTween. */
	public void setScroll(float a)
	{
		m_ScrollRect.horizontalNormalizedPosition = a;
	}
	
	/** Gets the current selected element. */
	public CarouselElement GetCurrentSelectedElement()
	{
		// Index comes from the last scroll update and is not re-clamped here.
		return m_ElementsInCarousel[HighlightedElementIndex];
	}
	
	/** Gets the number of elements in the carousel. */
	public int GetNuberOfEmlements()
	{
		return m_ElementsInCarousel.Count;
	}
}
