// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): the UI
// components hold their values; the immediate-mode GUI draws nothing.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		/// <summary>The rectangle in local space, centred on the pivot.</summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}

	public static class RectTransformUtility
	{
		/// <summary>
		/// Ignores the camera and always returns true, taking the screen point as a world position
		/// at z 0; Unity projects through the camera and returns false if the rectangle's plane is
		/// missed.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
			localPoint = new Vector2(p.x, p.y);
			return true;
		}
	}

	public class GUIStyleState { public Color textColor; }

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value; } }
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Slider : Behaviour
	{
		public float minValue = 0f;
		public float maxValue = 1f;
		[SerializeField] float m_Value;
		/// <summary>
		/// Only clamps here; Unity's Slider also raises onValueChanged when the value changes.
		/// </summary>
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class ScrollRect : Behaviour
	{
		public Vector2 velocity;
		[SerializeField] float m_HorizontalNormalizedPosition;
		public float horizontalNormalizedPosition { get { return m_HorizontalNormalizedPosition; } set { m_HorizontalNormalizedPosition = value; if (onValueChanged != null) onValueChanged(new Vector2(value, verticalNormalizedPosition)); } }
		public float verticalNormalizedPosition;
		/// <summary>Called with the normalized position when it is set (the scene wires it).</summary>
		public event Action<Vector2> onValueChanged;
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public Vector2 delta;
		public GameObject pointerPress;
	}

	/// <summary>The scene's event system; set as current while it is enabled.</summary>
	public class EventSystem : UnityEngine.Behaviour
	{
		static EventSystem s_Current;
		public static EventSystem current { get { return s_Current != null ? s_Current : (s_Current = FindObjectOfType<EventSystem>()); } set { s_Current = value; } }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		/// <summary>
		/// True whenever something is selected here; Unity tests whether the pointer is over a UI
		/// object.
		/// </summary>
		public bool IsPointerOverGameObject() { return currentSelectedGameObject != null; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
}
