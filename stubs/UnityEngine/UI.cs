// Stand-in for Unity's UI (UnityEngine.UI), its events and drag data, written from the calls.
// Nothing is drawn: the console player prints the state of these components.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> _Listeners = new List<UnityAction>();
		public void AddListener(UnityAction action) { _Listeners.Add(action); }
		public void Invoke() { foreach (UnityAction a in _Listeners.ToArray()) { a(); } }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 delta;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public TextAnchor alignment;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public readonly UnityEvent onClick = new UnityEvent();
	}

	/// <summary>A drag moves the content by its delta; there is no inertia here.</summary>
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public bool vertical = true;
		public Vector2 velocity;
		public float verticalNormalizedPosition;

		public virtual void OnBeginDrag(PointerEventData eventData) { }

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (vertical) { content.anchoredPosition.y += eventData.delta.y; }
		}

		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
