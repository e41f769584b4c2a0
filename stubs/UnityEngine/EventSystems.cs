// Stand-in for UnityEngine.EventSystems (EventSystem, EventTrigger): the selected object, and trigger entries kept.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Selection is a plain field here, and setting it sends no select or deselect events, unlike
	/// Unity.
	/// </summary>
	public class EventSystem : Behaviour
	{
		static EventSystem m_Current;

		/// <summary>The scene's event system.</summary>
		public static EventSystem current
		{
			get { return m_Current ? m_Current : (m_Current = FindObjectOfType<EventSystem>()); }
			set { m_Current = value; }
		}

		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}

	public class BaseEventData {}

	public enum EventTriggerType { PointerEnter }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> {}

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();
	}
}
