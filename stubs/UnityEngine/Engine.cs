// Stand-in for the engine's runtime: the scene's object lists, lifecycle calls by reflection
// (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy), SendMessage,
// coroutines, Instantiate with references remapped into the clone, Destroy, and LoadLevel
// through the scene builders that the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal enum Mode { Live, Asset }
		internal static Mode mode = Mode.Live;

		internal const float FrameTime = 0.02f;
		internal static double s_Time, s_DeltaTime, s_FixedAccum;
		internal static float s_TimeScale = 1f;
		internal static int s_FrameCount;

		static List<GameObject> s_Objects = new List<GameObject>();
		static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
		static int s_HoldDepth;
		static List<GameObject> s_Held = new List<GameObject>();
		static int s_Phase;

		internal static List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		internal static string s_PendingLevel;
		internal static string s_LoadedLevelName = string.Empty;

		internal static void ResetAll()
		{
			foreach (GameObject go in s_Objects) MarkDestroyed(go);
			s_Objects.Clear(); s_Behaviours.Clear(); s_StartQueue.Clear(); s_Coroutines.Clear(); s_DestroyQueue.Clear(); s_Held.Clear();
			s_HoldDepth = 0; s_Scenes.Clear(); s_PendingLevel = null; s_LoadedLevelName = string.Empty;
			s_Time = s_DeltaTime = s_FixedAccum = 0; s_TimeScale = 1f; s_FrameCount = 0;
			mode = Mode.Live;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
		}

		internal static GameObject[] SceneObjects() { return s_Objects.ToArray(); }

		internal static GameObject FindPath(string path, bool activeOnly)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in s_Objects)
			{
				if ((activeOnly && !go.activeInHierarchy) || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.m_Transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.m_Parent;
					ok = t != null && t.m_GameObject.name == parts[i];
				}
				if (ok && (!rooted || t.m_Parent == null)) return go;
			}
			return null;
		}

		internal static void Register(GameObject go)
		{
			if (go.m_IsAsset) return;
			s_Objects.Add(go);
			if (s_HoldDepth > 0) { go.m_Held = true; s_Held.Add(go); }
		}

		internal static void BeginHold() { s_HoldDepth++; }

		internal static void EndHold()
		{
			if (--s_HoldDepth > 0) return;
			List<GameObject> held = s_Held;
			s_Held = new List<GameObject>();
			foreach (GameObject go in held) go.m_Held = false;
			foreach (GameObject go in held) if (!go.m_Destroyed && go.activeInHierarchy) Activate(go);
		}

		static bool Quiet(GameObject go) { return go.m_IsAsset || go.m_Held; }

		internal static Type FindType(string name)
		{
			Type t = Type.GetType("UnityEngine." + name);
			if (t != null) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null) { Debug.LogError("AddComponent asking for invalid type"); return null; }
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
			Component c = CreateRaw(go, type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !Quiet(go) && go.activeInHierarchy)
			{
				Awake(mb);
				if (mb.m_Enabled && go.activeInHierarchy && !mb.m_Destroyed) Enable(mb);
			}
			return c;
		}

		static Component CreateRaw(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			if (type.Namespace != "UnityEngine") InitSerialized(c, 0);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.m_IsAsset) s_Behaviours.Add(mb);
			return c;
		}

		/// <summary>
		/// As the engine's serializer does, serialized strings, lists, arrays and serializable class
		/// fields are never null: empty ones are made for those the constructor left null.
		/// </summary>
		static void InitSerialized(object obj, int depth)
		{
			for (Type t = obj.GetType(); t != null && t.Namespace != "UnityEngine" && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsNotSerialized || f.IsInitOnly || !Serialized(f) || f.GetValue(obj) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(obj, string.Empty);
					else if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
					else if (depth < 3 && ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false))
					{
						object value = ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
							? Activator.CreateInstance(ft, true) : RuntimeHelpers.GetUninitializedObject(ft);
						InitSerialized(value, depth + 1);
						f.SetValue(obj, value);
					}
				}
		}

		static void Awake(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			Call(mb, "Awake", null, false);
		}

		static List<GameObject> Hierarchy(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			Stack<Transform> stack = new Stack<Transform>();
			stack.Push(go.transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				list.Add(t.m_GameObject);
				for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
			}
			return list;
		}

		internal static void SetActive(GameObject go, bool value, bool recursive)
		{
			List<GameObject> nodes = Hierarchy(go);
			bool[] before = new bool[nodes.Count];
			for (int i = 0; i < nodes.Count; i++) before[i] = nodes[i].activeInHierarchy;
			go.m_ActiveSelf = value;
			if (recursive) foreach (GameObject n in nodes) n.m_ActiveSelf = value;
			for (int i = 0; i < nodes.Count; i++)
			{
				GameObject n = nodes[i];
				if (Quiet(n) || n.m_Destroyed) continue;
				bool now = n.activeInHierarchy;
				if (!before[i] && now) Activate(n);
				else if (before[i] && !now) Deactivate(n);
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				if (!go.activeInHierarchy) return;
				if (!mb.m_Awoken) Awake(mb);
				if (mb.m_Enabled && go.activeInHierarchy && !mb.m_Destroyed) Enable(mb);
			}
		}

		/// <summary>OnEnable; a behaviour not started yet joins the Start queue in enabling order.</summary>
		static void Enable(MonoBehaviour mb)
		{
			if (!mb.m_Started && !mb.m_StartQueued)
			{
				mb.m_StartQueued = true;
				s_StartQueue.Add(mb);
			}
			Call(mb, "OnEnable", null, false);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				if (mb.m_Awoken && mb.m_Enabled) Call(mb, "OnDisable", null, false);
				StopCoroutines(mb);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || Quiet(b.gameObject) || !b.gameObject.activeInHierarchy) return;
			if (b.m_Enabled) Enable(mb);
			else Call(mb, "OnDisable", null, false);
		}

		// ---------------------------------------------------------------- messages

		static Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			HashSet<string> sigs = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					string sig = string.Join(",", Array.ConvertAll(m.GetParameters(), p => p.ParameterType.FullName));
					if (sigs.Add(sig)) list.Add(m);
				}
			return byName[name] = list.ToArray();
		}

		static bool Accepts(Type p, object value, out object arg)
		{
			arg = value;
			if (value == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
			if (p.IsInstanceOfType(value)) return true;
			if (p.IsPrimitive && value.GetType().IsPrimitive && !(value is bool) && p != typeof(bool))
			{
				arg = Convert.ChangeType(value, p);
				return true;
			}
			return false;
		}

		/// <summary>Calls a method by name; returns false when the behaviour has none.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = Methods(mb.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo chosen = null;
			object[] args = null;
			if (hasValue)
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					object arg;
					if (ps.Length == 1 && Accepts(ps[0].ParameterType, value, out arg)) { chosen = m; args = new object[] { arg }; break; }
				}
			if (chosen == null)
				foreach (MethodInfo m in methods)
					if (m.GetParameters().Length == 0) { chosen = m; args = new object[0]; break; }
			if (chosen == null)
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].IsOptional && !hasValue) { chosen = m; args = new object[] { ps[0].DefaultValue }; break; }
				}
			if (chosen == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name);
				return true;
			}
			Invoke(mb, chosen, args, name);
			return true;
		}

		internal static bool CallWith(MonoBehaviour mb, string name, params object[] args)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
				if (m.GetParameters().Length == args.Length) { Invoke(mb, m, args, name); return true; }
			return false;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args, string name)
		{
			object result;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine);
		}

		/// <summary>The message to the scripts of one active object; true when one of them has the method.</summary>
		static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			bool found = false;
			if (!go.m_Destroyed && go.activeInHierarchy)
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && Call(mb, name, value, hasValue)) found = true;
				}
			return found;
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver(go, name, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void BroadcastMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool found = false;
			foreach (GameObject n in Hierarchy(go))
				if (Deliver(n, name, value, hasValue)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Routine = routine;
			c.m_Owner = mb;
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (c.m_Finished) return;
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			c.m_StepFrame = s_FrameCount;
			c.m_StepPhase = s_Phase;
			if (!more) { Finish(c); return; }
			object current = c.m_Routine.Current;
			c.m_Wait = Coroutine.Wait.NextFrame;
			if (current is WaitForSeconds)
			{
				c.m_Wait = Coroutine.Wait.Seconds;
				c.m_ResumeTime = (float)(s_Time + ((WaitForSeconds)current).m_Seconds);
			}
			else if (current is WaitForFixedUpdate) c.m_Wait = Coroutine.Wait.FixedUpdate;
			else if (current is WaitForEndOfFrame) c.m_Wait = Coroutine.Wait.EndOfFrame;
			else
			{
				Coroutine inner = current as Coroutine;
				if (inner == null && current is IEnumerator && !c.m_Finished) inner = StartCoroutine(c.m_Owner, (IEnumerator)current);
				if (inner != null && !inner.m_Finished)
				{
					c.m_Wait = Coroutine.Wait.Routine;
					inner.m_Waiters.Add(c);
				}
			}
		}

		static void Finish(Coroutine c)
		{
			c.m_Finished = true;
			s_Coroutines.Remove(c);
			foreach (Coroutine w in c.m_Waiters.ToArray())
				if (!w.m_Finished && !w.m_Owner.m_Destroyed && w.m_Owner.gameObject.activeInHierarchy) Step(w);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.m_Owner == (object)mb) { c.m_Finished = true; s_Coroutines.Remove(c); }
		}

		static void RunCoroutines(Coroutine.Wait kind)
		{
			s_Phase++;
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Finished) continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Finished = true; s_Coroutines.Remove(c); continue; }
				if (c.m_StepPhase >= s_Phase) continue;
				bool due;
				switch (c.m_Wait)
				{
					case Coroutine.Wait.NextFrame: due = kind == Coroutine.Wait.NextFrame && c.m_StepFrame < s_FrameCount; break;
					case Coroutine.Wait.Seconds: due = kind == Coroutine.Wait.NextFrame && c.m_StepFrame < s_FrameCount && s_Time >= c.m_ResumeTime - 1e-6; break;
					default: due = c.m_Wait == kind; break;
				}
				if (due) Step(c);
			}
		}

		// ---------------------------------------------------------------- frame

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Started && mb.m_Enabled && mb.gameObject.activeInHierarchy)
					Call(mb, name, null, false);
		}

		/// <summary>Start, before the first Update, in the order the behaviours were enabled.</summary>
		internal static void RunStarts()
		{
			while (s_StartQueue.Count > 0)
			{
				MonoBehaviour mb = s_StartQueue[0];
				s_StartQueue.RemoveAt(0);
				mb.m_StartQueued = false;
				if (mb.m_Destroyed || mb.m_Started || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.m_Started = true;
				Call(mb, "Start", null, false);
			}
		}

		/// <summary>
		/// No OnGUI, trigger, collision or application-pause messages are sent from this loop;
		/// Unity's own frame loop sends all of these.
		/// </summary>
		internal static void Frame()
		{
			s_FrameCount++;
			// Every frame advances a fixed 0.02 s times timeScale, so game time does not follow
			// wall time; Unity measures the real time between frames.
			s_DeltaTime = FrameTime * s_TimeScale;
			s_Time += s_DeltaTime;
			RunStarts();
			s_FixedAccum += s_DeltaTime;
			while (s_FixedAccum >= FrameTime - 1e-7)
			{
				s_FixedAccum -= FrameTime;
				CallAll("FixedUpdate");
				RunCoroutines(Coroutine.Wait.FixedUpdate);
			}
			CallAll("Update");
			RunCoroutines(Coroutine.Wait.NextFrame);
			CallAll("LateUpdate");
			Render();
			RunCoroutines(Coroutine.Wait.EndOfFrame);
			// Queued destroys happen after the render step and end-of-frame coroutines; Unity
			// finishes them after the Update loop and before rendering.
			ProcessDestroys();
			if (s_PendingLevel != null) DoLoadLevel();
			Input.EndFrame();
		}

		/// <summary>
		/// Nothing is drawn: each started, enabled script on the main camera gets OnRenderImage
		/// with two new empty textures, where Unity passes the rendered image and the destination.
		/// </summary>
		static void Render()
		{
			Camera cam = Camera.main;
			if (cam == null) return;
			foreach (Component c in cam.gameObject.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed && mb.m_Started && mb.m_Enabled)
					CallWith(mb, "OnRenderImage", new RenderTexture(), new RenderTexture());
			}
		}

		// ---------------------------------------------------------------- destroy

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, s_Time + delay));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, double> e in s_DestroyQueue.ToArray())
				if (e.Value <= s_Time + 1e-6)
				{
					s_DestroyQueue.Remove(e);
					DestroyNow(e.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> nodes = Hierarchy(go);
				foreach (GameObject n in nodes)
					if (!Quiet(n) && n.activeInHierarchy)
						foreach (Component c in n.m_Components.ToArray())
						{
							MonoBehaviour mb = c as MonoBehaviour;
							if (mb != null && mb.m_Awoken && mb.m_Enabled) Call(mb, "OnDisable", null, false);
						}
				foreach (GameObject n in nodes)
					foreach (Component c in n.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null) continue;
						if (mb.m_Awoken) Call(mb, "OnDestroy", null, false);
						StopCoroutines(mb);
					}
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				foreach (GameObject n in nodes)
				{
					foreach (Component c in n.m_Components)
					{
						c.m_Destroyed = true;
						if (c is MonoBehaviour) s_Behaviours.Remove((MonoBehaviour)c);
					}
					n.m_Destroyed = true;
					s_Objects.Remove(n);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					if (mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null, false);
					if (mb.m_Awoken) Call(mb, "OnDestroy", null, false);
					StopCoroutines(mb);
					s_Behaviours.Remove(mb);
				}
				comp.gameObject.m_Components.Remove(comp);
			}
			obj.m_Destroyed = true;
		}

		// ---------------------------------------------------------------- levels

		internal static void DoLoadLevel()
		{
			string name = s_PendingLevel;
			s_PendingLevel = null;
			int index = s_Scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_Persistent) DestroyNow(go);
			s_LoadedLevelName = name;
			BeginHold();
			try { s_Scenes[index].Value(); }
			finally { EndHold(); }
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken && mb.gameObject.activeInHierarchy)
					Call(mb, "OnLevelWasLoaded", index, true);
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object Instantiate(Object original)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be cloned here, as any other Object fails this cast; Unity
			// also clones a component together with its object, and clones assets.
			GameObject source = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Mode saved = mode;
			mode = Mode.Live;
			BeginHold();
			GameObject root;
			try
			{
				root = CloneObject(source, null, map);
				root.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally { mode = saved; EndHold(); }
			return root;
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in src.m_Components)
				if (!(c is Transform) && !c.m_Destroyed) map[c] = CreateRaw(go, c.GetType());
			foreach (Transform child in src.transform.m_Children)
				if (!child.m_Destroyed) CloneObject(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
					if (!engine && !Serialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
			src.OnCloned(dst, map);
		}

		static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType, 0);
		}

		static bool SerializableType(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray) return depth == 0 && SerializableType(t.GetElementType(), 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && SerializableType(t.GetGenericArguments()[0], 1);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		internal static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			Array a = v as Array;
			if (a != null)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(CopyValue(e, map));
				return list;
			}
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsNotSerialized && !f.IsInitOnly && Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}
	}
}
