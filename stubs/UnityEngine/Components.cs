// Stand-in for the engine's built-in components and assets. Rendering, physics and sound are not
// rebuilt: renderers keep their materials and count as visible while enabled and active,
// character controllers move their transform, audio sources keep their state, animations keep
// named states with a placeholder length of one second.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class RenderTexture : Texture { }

	public class Shader : Object
	{
		public bool isSupported { get { return EngineHost.supportsImageEffects; } }
		/// <summary>
		/// Always returns a new shader with that name; Unity returns null when no shader by that
		/// name is found.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		/// <summary>
		/// The shader argument is dropped; Unity's Material keeps it as its shader.
		/// </summary>
		public Material(Shader shader) { }
		public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
		public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
		public float GetFloat(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public int subMeshCount { get { return m_SubMeshes.Count; } }

		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] s in m_SubMeshes) all.AddRange(s); return all.ToArray(); }
			set { m_SubMeshes = new List<int[]> { value }; }
		}

		public int[] GetTriangles(int submesh) { return m_SubMeshes[submesh]; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Gives the shared mesh itself; Unity's mesh getter copies the shared mesh the first time
		/// it is read.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new Material[] { value }; } }
		/// <summary>
		/// Gives the shared material itself, so a change here reaches every renderer sharing it;
		/// Unity's getter first makes a copy of the material for this renderer.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class BoxCollider : Collider { }

	/// <summary>Moves its transform directly; velocity is the last move per second.</summary>
	public class CharacterController : Collider
	{
		public bool detectCollisions = true;
		public Vector3 velocity;

		public void Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
		}

		/// <summary>
		/// No gravity is applied and the result is always true; Unity's SimpleMove adds gravity and
		/// returns whether the controller is grounded.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			speed.y = 0;
			transform.position += speed * Time.deltaTime;
			velocity = Time.deltaTime > 0 ? speed : Vector3.zero;
			return true;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool detectCollisions = true;

		/// <summary>An impulse on a body of mass 1.</summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public float aspect { get { return Screen.width / (float)Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			float z = Mathf.Max(local.z, 0.01f);
			float half = z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + local.x / (2f * half * aspect), 0.5f + local.y / (2f * half), local.z);
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts one second here; Unity reports the clip's real length.
		/// </summary>
		public float length = 1f;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	/// <summary>Plays nothing; keeps what it was told so callers can read it back.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AnimationState
	{
		internal Animation m_Owner;
		internal double m_Start;
		public string name;
		public float speed = 1f;
		public WrapMode wrapMode = WrapMode.Default;
		public int layer;
		public float length = 1f;
		public bool enabled;

		internal WrapMode Wrap
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : m_Owner.wrapMode;
				return w == WrapMode.Default ? WrapMode.Once : w;
			}
		}

		public float time
		{
			get { return (float)(Engine.s_Time - m_Start) * Math.Abs(speed); }
			set { m_Start = Engine.s_Time - value / Math.Max(Math.Abs(speed), 1e-6f); }
		}


		/// <summary>A Once clip ends after its length divided by its speed.</summary>
		internal bool Running
		{
			get
			{
				if (!enabled) return false;
				if (Wrap == WrapMode.Once && time >= length - 1e-5f) { enabled = false; return false; }
				return true;
			}
		}
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		[NonSerialized] Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		[NonSerialized] List<AnimationState> m_Queue = new List<AnimationState>();

		internal override void OnCloned(Component clone, Dictionary<object, object> map)
		{
			Animation a = (Animation)clone;
			foreach (AnimationState s in m_States.Values)
			{
				AnimationState c = a[s.name];
				c.speed = s.speed; c.wrapMode = s.wrapMode; c.layer = s.layer; c.length = s.length;
			}
		}

		/// <summary>States are made on first use, one second long.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_States.TryGetValue(name, out s))
				{
					s = new AnimationState();
					s.m_Owner = this;
					s.name = name;
					m_States[name] = s;
				}
				return s;
			}
		}

		void RunQueue()
		{
			while (m_Queue.Count > 0)
			{
				AnimationState next = m_Queue[0];
				foreach (AnimationState s in m_States.Values)
					if (s != next && s.layer == next.layer && s.Running) return;
				m_Queue.RemoveAt(0);
				Start(next);
			}
		}

		void Start(AnimationState state)
		{
			foreach (AnimationState s in m_States.Values)
				if (s != state && s.layer == state.layer) s.enabled = false;
			if (!state.Running) state.m_Start = Engine.s_Time;
			state.enabled = true;
		}

		public bool isPlaying
		{
			get
			{
				RunQueue();
				foreach (AnimationState s in m_States.Values) if (s.Running) return true;
				return false;
			}
		}

		public bool IsPlaying(string name) { RunQueue(); return m_States.ContainsKey(name) && m_States[name].Running; }

		public bool Play()
		{
			foreach (AnimationState s in m_States.Values) return Play(s.name);
			return false;
		}

		public bool Play(string animation) { Start(this[animation]); return true; }
		/// <summary>
		/// Switches at once; Unity blends from the other states over 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public AnimationState CrossFadeQueued(string animation) { return CrossFadeQueued(animation, 0.3f, QueueMode.CompleteOthers); }

		/// <summary>
		/// fadeLength and queue are ignored: the state waits until no other state on its layer is
		/// running, then starts with no fade.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			AnimationState state = this[animation];
			m_Queue.Add(state);
			RunQueue();
			return state;
		}

		public void Rewind(string animation) { this[animation].time = 0; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f;
		[NonSerialized] public int particleCount;
		public void Emit() { particleCount++; }
		public void ClearParticles() { particleCount = 0; }
	}

	public class ParticleAnimator : Component { }

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public void Play() { }
		public void Stop() { }
		public void Clear() { }
		public void Simulate(float t, bool withChildren) { }
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
	}

	public class GUISkin : Object { }

	public class TextAsset : Object
	{
		byte[] m_Bytes;
		internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
	}
}
