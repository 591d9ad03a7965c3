// Stand-in for the Unity engine (not Unity's code): objects, components, the transform hierarchy
// and the script base classes, with the members that the game's scripts, the host and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum HideFlags { None = 0, HideAndDontSave = 61 }
	public enum Space { World = 0, Self = 1 }

	public class Object {
		internal string objectName;
		internal bool destroyedFlag;
		public HideFlags hideFlags;

		public string name {
			get { return this is Component c ? c.gameObject.objectName : objectName; }
			set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
		}

		static bool isNull (Object o) {
			return ReferenceEquals (o, null) || o.destroyedFlag;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b) {
			if (isNull (a) || isNull (b)) return isNull (a) && isNull (b);
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object o) {
			return !isNull (o);
		}

		public override bool Equals (object other) {
			return other is Object o ? this == o : other == null && destroyedFlag;
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		/// <summary>
		/// MemberwiseClone leaves lists, arrays and object references shared with the original.
		/// Unity's Instantiate copies serialised lists and points references inside the copied
		/// hierarchy at the copies.
		/// </summary>
		internal Object cloneShallow () {
			return (Object)MemberwiseClone ();
		}

		public static void Destroy (Object obj) {
			Engine.destroy (obj);
		}

		public static void DontDestroyOnLoad (Object target) {
			if (isNull (target)) return;
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keptFlag = true;
		}

		/// <summary>
		/// Only a GameObject can be passed; any other original throws InvalidCastException in this
		/// cast. Unity also accepts a component, clones its whole object and returns the copied
		/// component.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject clone = Engine.instantiate ((GameObject)(Object)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.awakeHierarchy (clone);
			return (T)(Object)clone;
		}

		public static T FindObjectOfType<T> () where T : Object {
			foreach (Component c in Engine.liveComponents ()) {
				if (c is T t && c.gameObject.activeInHierarchy) return t;
			}
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeFlag = true;
		internal bool keptFlag;
		internal bool prefabFlag;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) : this (name, false) {
		}

		internal GameObject (string name, bool prefab) {
			objectName = name;
			prefabFlag = prefab;
			if (!prefab) Engine.register (this);
			transform = new Transform ();
			attach (transform);
		}

		public bool activeSelf {
			get { return activeFlag; }
		}

		public bool activeInHierarchy {
			get { return activeFlag && !destroyedFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only Awake is sent on activation. Unity also calls OnEnable here, and OnDisable on
		/// deactivation, and this stub sends neither.
		/// </summary>
		public void SetActive (bool value) {
			activeFlag = value;
			if (value) Engine.awakeHierarchy (this);
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T t) return t;
			}
			return default (T);
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public T AddComponent<T> () where T : Component {
			T c = (T)Activator.CreateInstance (typeof (T), true);
			attach (c);
			Engine.added (c);
			return c;
		}

		internal void attach (Component c) {
			c.gameObject = this;
			components.Add (c);
			// Unity's serialisation never leaves a serialised list or array null.
			foreach (var field in c.GetType ().GetFields ()) {
				if (field.GetValue (c) != null) continue;
				if (field.FieldType.IsArray) field.SetValue (c, Array.CreateInstance (field.FieldType.GetElementType (), 0));
				else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition () == typeof (List<>)) field.SetValue (c, Activator.CreateInstance (field.FieldType));
			}
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			// A tag that no object uses gives null here, unlike Unity, which throws for a tag that
			// is not defined.
			return Engine.liveObjects ().Find (go => go.tag == tag && go.activeInHierarchy);
		}

		/// <summary>Calls the named method on every script of this object.</summary>
		public void SendMessage (string methodName) {
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour) Engine.invoke (c, methodName);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool awakenedFlag;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool startedFlag;

		public bool isActiveAndEnabled {
			get { return enabled && gameObject.activeInHierarchy; }
		}

		internal virtual void engineStart () {
		}
	}

	public class MonoBehaviour : Behaviour {
		internal override void engineStart () {
			Engine.invoke (this, "Start");
		}

		public Coroutine StartCoroutine (IEnumerator routine) {
			return Engine.startCoroutine (this, routine);
		}

		public Coroutine StartCoroutine (string methodName) {
			return StartCoroutine ((IEnumerator)Engine.findMethod (GetType (), methodName).Invoke (this, null));
		}

		public void StopCoroutine (Coroutine routine) {
			if (routine != null) routine.doneFlag = true;
		}
	}

	public class Transform : Component {
		private Vector3 localPosition;
		private Quaternion localRotation = Quaternion.identity;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				if (!ReferenceEquals (parentTransform, null)) parentTransform.children.Remove (this);
				parentTransform = value;
				if (!ReferenceEquals (value, null)) value.children.Add (this);
				position = pos;
				rotation = rot;
			}
		}

		/// <summary>The topmost transform above this one, or this one.</summary>
		internal Transform root {
			get { return ReferenceEquals (parentTransform, null) ? this : parentTransform.root; }
		}

		/// <summary>
		/// Parent scale is left out of world positions here. Unity scales the local position by
		/// each parent's scale.
		/// </summary>
		public Vector3 position {
			get { return ReferenceEquals (parentTransform, null) ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = ReferenceEquals (parentTransform, null) ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return ReferenceEquals (parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = ReferenceEquals (parentTransform, null) ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		/// <summary>Turns by Euler angles about the object's own axes.</summary>
		public void Rotate (Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler (eulers);
		}

		/// <summary>Turns position and rotation by angle degrees about a world axis through point.</summary>
		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt (Vector3 worldPosition) {
			Vector3 forward = worldPosition - position;
			if (forward != Vector3.zero) rotation = Quaternion.LookRotation (forward, Vector3.up);
		}

		public void Translate (Vector3 translation, Space relativeTo) {
			position = relativeTo == Space.World ? position + translation : position + rotation * translation;
		}
	}

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool doneFlag;
		internal int yieldFrame;
		internal double resumeTime;
		internal bool realtimeFlag;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction {
		internal readonly float seconds;

		public WaitForSecondsRealtime (float time) {
			seconds = time;
		}
	}

	public class AsyncOperation : YieldInstruction {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute {
		public RangeAttribute (float min, float max) {
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) {
		}
	}
}
