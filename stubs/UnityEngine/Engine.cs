// Stand-in for the Unity engine (not Unity's code): the player loop. It keeps the scene's objects,
// loads the scenes that the host registers, runs frames of 1/60 s and prints what a person would
// see or hear, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 1f / 60f;
		public static TextWriter output = Console.Out;
		public static bool quitFlag;

		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Component> components = new List<Component> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<Object> destroyQueue = new List<Object> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static string pendingScene;
		static bool buildingFlag;
		static int frameCount;
		static long unscaledFrames;
		static double scaledTime;

		public static void print (string line) {
			output.WriteLine (line);
		}

		public static void registerScene (string name, Action builder) {
			scenes [name] = builder;
		}

		/// <summary>Loads a scene now; scripts' loads wait for the end of the frame.</summary>
		public static void loadScene (string name) {
			pendingScene = name;
			endOfFrame ();
		}

		internal static void requestScene (string name) {
			pendingScene = name;
		}

		/// <summary>A GameObject outside every scene, for Instantiate: never updated, never unloaded.</summary>
		public static GameObject prefab (string name) {
			return new GameObject (name, true);
		}

		/// <summary>Ends every object and timer, as a fresh start of the player would.</summary>
		public static void reset () {
			foreach (GameObject go in objects.ToArray ()) destroyNow (go);
			objects.Clear ();
			components.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			pendingScene = null;
			quitFlag = false;
			frameCount = 0;
			unscaledFrames = 0;
			scaledTime = 0;
			Time.timeScale = 1f;
			Screen.width = 1080;
			Screen.height = 1920;
			AudioListener.volume = 1f;
			Input.reset ();
			PlayerPrefs.reload ();
			Social.reset ();
		}

		public static void run (float seconds) {
			int frames = (int)Math.Round (seconds / FrameTime);
			for (int i = 0; i < frames && !quitFlag; i++) runFrame ();
		}

		/// <summary>One frame; input, the host's click or press, comes after Start and before Update.</summary>
		public static void runFrame (Action input = null) {
			frameCount++;
			unscaledFrames++;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			scaledTime += Time.deltaTime;
			Input.beginFrame ();

			Component[] snapshot = components.ToArray ();
			foreach (Component c in snapshot) {
				if (c is Behaviour b && !b.startedFlag && b.awakenedFlag && live (c) && b.isActiveAndEnabled) {
					b.startedFlag = true;
					b.engineStart ();
				}
			}
			input?.Invoke ();
			foreach (Component c in snapshot) {
				if (c is MonoBehaviour m && m.startedFlag && live (c) && m.isActiveAndEnabled) invoke (m, "Update");
			}
			foreach (Component c in snapshot) {
				if (c is Animator a && live (c) && a.isActiveAndEnabled) a.tick (Time.deltaTime);
			}
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (co.doneFlag || !live (co.owner) || !co.owner.gameObject.activeInHierarchy) {
					co.doneFlag = true;
				} else if (frameCount > co.yieldFrame && (co.realtimeFlag ? realtime () : scaledTime) >= co.resumeTime - 1e-6) {
					step (co);
				}
			}
			coroutines.RemoveAll (co => co.doneFlag);
			// OnPreRender and OnPostRender are called back to back with nothing drawn between
			// them. In Unity, the camera renders the scene between the two calls.
			foreach (Component c in snapshot) {
				if (c is MonoBehaviour m && live (c) && m.isActiveAndEnabled && m.GetComponent<Camera> () != null) {
					invoke (m, "OnPreRender");
					invoke (m, "OnPostRender");
				}
			}
			endOfFrame ();
		}

		static double realtime () {
			return unscaledFrames / 60.0;
		}

		static bool live (Component c) {
			return !c.destroyedFlag && !c.gameObject.destroyedFlag;
		}

		internal static Coroutine startCoroutine (MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { routine = routine, owner = owner };
			coroutines.Add (co);
			step (co);
			return co;
		}

		static void step (Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext ();
			} catch (Exception e) {
				report (e);
				more = false;
			}
			if (!more || co.doneFlag) {
				co.doneFlag = true;
				return;
			}
			object wait = co.routine.Current;
			co.yieldFrame = frameCount;
			co.realtimeFlag = wait is WaitForSecondsRealtime;
			// Any other yielded value, including a Coroutine or an AsyncOperation, resumes the
			// routine on the next frame. Unity instead waits until that coroutine finishes or that
			// operation is done.
			co.resumeTime = wait is WaitForSeconds ws ? scaledTime + ws.seconds
				: wait is WaitForSecondsRealtime wr ? realtime () + wr.seconds : 0;
		}

		internal static MethodInfo findMethod (Type type, string name) {
			if (methods.TryGetValue ((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				found = t.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			}
			return methods [(type, name)] = found;
		}

		internal static void invoke (Component target, string name) {
			MethodInfo method = findMethod (target.GetType (), name);
			if (method == null) return;
			try {
				method.Invoke (target, null);
			} catch (TargetInvocationException e) {
				report (e.InnerException);
			}
		}

		static void report (Exception e) {
			print ("exception: " + e.GetType ().Name + ": " + e.Message + " " + e.StackTrace?.Split ('\n') [0].Trim ());
		}

		internal static void register (GameObject go) {
			objects.Add (go);
		}

		internal static void added (Component c) {
			if (c.gameObject.prefabFlag) return;
			components.Add (c);
			if (!buildingFlag && c.gameObject.activeInHierarchy) awaken (c);
		}

		static void awaken (Component c) {
			c.awakenedFlag = true;
			if (c is MonoBehaviour) invoke (c, "Awake");
		}

		/// <summary>Calls Awake on the components of an object that has just become active.</summary>
		internal static void awakeHierarchy (GameObject go) {
			if (buildingFlag || go.prefabFlag || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray ()) {
				if (!c.awakenedFlag && components.Contains (c)) awaken (c);
			}
			foreach (Transform child in go.transform.children.ToArray ()) awakeHierarchy (child.gameObject);
		}

		internal static List<Component> liveComponents () {
			return components.FindAll (live);
		}

		public static List<GameObject> liveObjects () {
			return objects.FindAll (go => !go.destroyedFlag);
		}

		/// <summary>Copies an object with its children and its components' fields into the scene.</summary>
		internal static GameObject instantiate (GameObject original) {
			GameObject clone = new GameObject (original.objectName + "(Clone)");
			clone.tag = original.tag;
			clone.activeFlag = original.activeFlag;
			clone.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component copy = (Component)c.cloneShallow ();
				copy.awakenedFlag = false;
				if (copy is Behaviour b) b.startedFlag = false;
				clone.components.Add (copy);
				copy.gameObject = clone;
				components.Add (copy);
			}
			foreach (Transform child in original.transform.children) {
				GameObject childClone = instantiate (child.gameObject);
				childClone.transform.position = child.position;
				childClone.transform.rotation = child.rotation;
				childClone.transform.parent = clone.transform;
			}
			return clone;
		}

		internal static void destroy (Object obj) {
			if (!ReferenceEquals (obj, null)) destroyQueue.Add (obj);
		}

		static void destroyNow (Object obj) {
			if (obj is Component c) {
				c.destroyedFlag = true;
				c.gameObject.components.Remove (c);
				components.Remove (c);
				return;
			}
			GameObject go = (GameObject)obj;
			if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
			foreach (Transform child in go.transform.children.ToArray ()) destroyNow (child.gameObject);
			go.destroyedFlag = true;
			foreach (Component comp in go.components) comp.destroyedFlag = true;
		}

		static void endOfFrame () {
			do {
				foreach (Object obj in destroyQueue.ToArray ()) destroyNow (obj);
				destroyQueue.Clear ();
				objects.RemoveAll (go => go.destroyedFlag);
				components.RemoveAll (c => c.destroyedFlag);
				if (pendingScene != null) {
					string name = pendingScene;
					pendingScene = null;
					load (name);
				}
			} while (destroyQueue.Count > 0 || pendingScene != null);
		}

		static void load (string name) {
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.transform.root.gameObject.keptFlag) destroyNow (go);
			}
			objects.RemoveAll (go => go.destroyedFlag);
			components.RemoveAll (c => c.destroyedFlag);
			print ("scene: " + name);
			int first = components.Count;
			buildingFlag = true;
			try {
				scenes [name] ();
			} finally {
				buildingFlag = false;
			}
			foreach (Component c in components.GetRange (first, components.Count - first)) {
				if (c.gameObject.activeInHierarchy) awaken (c);
			}
		}
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts exactly 1/60 s of unscaled time, so deltaTime is always 1/60 times
		/// timeScale. In Unity it is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1f;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene (string sceneName) {
			Engine.requestScene (sceneName);
		}

		/// <summary>
		/// The scene loads at the end of this frame, as with LoadScene, and the returned operation
		/// has no progress or isDone. Unity loads the scene over later frames and reports both.
		/// </summary>
		public static AsyncOperation LoadSceneAsync (string sceneName) {
			Engine.requestScene (sceneName);
			return new AsyncOperation ();
		}
	}
}
