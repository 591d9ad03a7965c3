// Stand-in for the Unity engine (not Unity's code): the UI types, UI events and pointer handlers
// that the scripts and the host use. They hold their state; the host reads and clicks them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) {
			listeners.Add (call);
		}

		public void Invoke () {
			foreach (UnityAction call in listeners.ToArray ()) call ();
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class GraphicRaycaster : Behaviour {
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent ();

		/// <summary>The Image on the button's object.</summary>
		public Image image {
			get { return GetComponent<Image> (); }
		}

		public class ButtonClickedEvent : UnityEvent {
		}
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler {
	}

	public interface IPointerDownHandler : IEventSystemHandler {
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler {
		void OnPointerUp (PointerEventData eventData);
	}

	public class BaseEventData {
	}

	public class PointerEventData : BaseEventData {
	}
}
