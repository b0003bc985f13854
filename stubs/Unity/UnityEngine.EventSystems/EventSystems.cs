// Stand-in for UnityEngine.EventSystems: pointer data, the pointer handler interfaces and
// EventTrigger's entries, which the host's click command fires. Nothing is drawn, so no pointer is
// ever over a UI object.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
		public GameObject selectedObject { get; set; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public GameObject pointerPress { get; set; }
		public override string ToString() { return "<b>Position</b>: " + position + "\n<b>pointerPress</b>: " + (pointerPress != null ? pointerPress.name : "null"); }
	}

	public class EventSystem : MonoBehaviour
	{
		static EventSystem instance;
		/// <summary>
		/// Unity gives null here when no EventSystem exists in the scene, while this stub makes one
		/// on first use.
		/// </summary>
		public static EventSystem current { get { return instance ?? (instance = new EventSystem()); } set { instance = value; } }
		/// <summary>
		/// Always false in this stub, while Unity reports whether the pointer is over an object.
		/// </summary>
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}

	public enum EventTriggerType
	{
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6,
		Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12,
		BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
		public List<Entry> delegates { get { return triggers; } set { triggers = value; } }
	}
}
