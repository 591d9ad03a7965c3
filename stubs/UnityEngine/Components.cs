// Stand-in for the Unity engine (not Unity's code): the renderer stand-in (cameras, renderers,
// materials, render textures and particles keep their settings and draw nothing), the animator
// with the host's animation events, audio, and the named placeholder assets.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		public Vector3 ScreenToViewportPoint (Vector3 position) {
			return new Vector3 (position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}

	public class Renderer : Component {
		public Material material;
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer {
	}

	public class Shader : Object {
		public static Shader Find (string name) {
			return new Shader { objectName = name };
		}
	}

	public class Material : Object {
		public readonly Shader shader;
		public Vector2 mainTextureOffset;
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();

		public Material (Shader shader) {
			this.shader = shader;
			objectName = shader == null ? "" : shader.name;
		}

		public void SetFloat (string name, float value) {
			floats [name] = value;
		}

		public void SetTexture (string name, Texture value) {
			textures [name] = value;
		}
	}

	public class Texture : Object {
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;

		/// <summary>
		/// Width, height and depth are ignored, and each call makes a new texture with no size.
		/// Unity instead hands out a texture of the requested size.
		/// </summary>
		public static RenderTexture GetTemporary (int width, int height, int depthBuffer) {
			return new RenderTexture ();
		}

		public static void ReleaseTemporary (RenderTexture temp) {
		}

		public void DiscardContents () {
		}
	}

	public static class Graphics {
		/// <summary>
		/// The body is empty, so dest keeps its contents. In Unity, Blit draws source into dest
		/// through the material's shader.
		/// </summary>
		public static void Blit (Texture source, RenderTexture dest, Material mat) {
		}
	}

	public class ParticleSystem : Component {
		float speed = 1f;
		public bool isPlaying { get; private set; }

		public MainModule main {
			get { return new MainModule (this); }
		}

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}

		public struct MainModule {
			readonly ParticleSystem system;

			internal MainModule (ParticleSystem system) {
				this.system = system;
			}

			public float simulationSpeed {
				get { return system.speed; }
				set { system.speed = value; }
			}
		}
	}

	/// <summary>Plays named states; the host gives a state its events, sent by SendMessage.</summary>
	public class Animator : Behaviour {
		static readonly Dictionary<string, (float time, string method)[]> events = new Dictionary<string, (float, string)[]> ();
		public string defaultState;
		string state;
		float stateTime;

		public static void setEvents (string stateName, params (float time, string method)[] stateEvents) {
			events [stateName] = stateEvents;
		}

		/// <summary>
		/// layer and normalizedTime are ignored, so the state always starts at time zero. Unity
		/// starts it at the given normalized time.
		/// </summary>
		public void Play (string stateName, int layer, float normalizedTime) {
			state = stateName;
			stateTime = 0f;
			Engine.print ("anim " + name + ": " + stateName);
		}

		internal override void engineStart () {
			if (defaultState != null) Play (defaultState, -1, 0f);
		}

		internal void tick (float deltaTime) {
			if (state == null || !events.TryGetValue (state, out var stateEvents)) return;
			string playing = state;
			float from = stateTime;
			stateTime += deltaTime;
			foreach (var e in stateEvents) {
				if (e.time > from + 1e-5f && e.time <= stateTime + 1e-5f && enabled && state == playing) gameObject.SendMessage (e.method);
			}
		}
	}

	public class AudioClip : Object {
		public AudioClip (string name) {
			objectName = name;
		}
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	/// <summary>Prints the clip's name when it starts while it can be heard.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		public void Play () {
			if (AudioListener.volume > 0f && volume > 0f) Engine.print ("sound: " + clip.name);
		}

		public void Stop () {
		}
	}

	public class AudioLowPassFilter : Behaviour {
	}

	public class Sprite : Object {
		public Sprite (string name) {
			objectName = name;
		}
	}

	public class RectTransform : Component {
		public Vector2 anchoredPosition;
	}
}

namespace UnityEngine.Audio {
	/// <summary>Placeholder: the scripts name this namespace and use none of its types.</summary>
	public class AudioMixer : Object {
	}
}
