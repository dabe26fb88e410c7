// Plain stand-in for the Unity engine: the frame loop a host drives (Engine.Step/Unload/Reset), messages by reflection, coroutines, activation, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// Not Unity API: what a host uses to run the scene. A script's exception during Step is kept while the frame goes on
	/// (as in Unity), then Step rethrows the first one; outside Step (AddComponent, SetActive, SendMessage) it propagates.
	/// </summary>
	public static class Engine
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double time)> s_DestroyQueue = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static bool s_InStep, s_Resetting;
		static ExceptionDispatchInfo s_Error;

		/// <summary>
		/// One frame: time advances by deltaTime * Time.timeScale; Start (once, for enabled scripts on active objects),
		/// FixedUpdate, physics (Physics.Simulate), Update, coroutines, animations, LateUpdate, OnPreRender/OnPostRender on each enabled camera's
		/// object (by depth), then due Destroys; last, this frame's input is cleared.
		/// </summary>
		public static void Step(float deltaTime)
		{
			if (s_InStep) throw new InvalidOperationException("Engine.Step is already running.");
			s_InStep = true;
			s_Error = null;
			try
			{
				Time.Advance(deltaTime);
				var scripts = new List<MonoBehaviour>(Live<MonoBehaviour>());
				foreach (var b in scripts) if (b.m_Live && !b.m_Started) { b.m_Started = true; Send(b, "Start"); }
				foreach (var b in scripts) if (b.m_Live && b.m_Started) Send(b, "FixedUpdate");
				Guard(() => Physics.Simulate(Time.deltaTime));
				foreach (var b in scripts) if (b.m_Live && b.m_Started) Send(b, "Update");
				foreach (var c in s_Coroutines.ToArray())
					if (!c.m_Done && c.m_Frame < Time.frameCount && c.m_Wait switch
					{
						WaitForSeconds _ => Time.s_Time >= c.m_Until,
						WWW www => www.isDone,
						Coroutine other => other.m_Done,
						_ => true
					}) Resume(c);
				foreach (var a in Live<Animation>()) if (a.m_Live) Guard(() => a.Advance(Time.deltaTime));
				foreach (var b in Live<MonoBehaviour>()) if (b.m_Live && b.m_Started) Send(b, "LateUpdate");
				var cameras = new List<Camera>(Live<Camera>()).FindAll(c => c.m_Live);
				cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
				foreach (var cam in cameras)
				{
					Camera.current = cam;
					var onCamera = cam.gameObject.GetComponents<MonoBehaviour>();
					foreach (var b in onCamera) if (b.m_Live && cam.m_Live) Send(b, "OnPreRender");
					foreach (var b in onCamera) if (b.m_Live && cam.m_Live) Send(b, "OnPostRender");
				}
				Camera.current = null;
				var due = s_DestroyQueue.FindAll(e => e.time <= Time.s_Time);
				s_DestroyQueue.RemoveAll(e => e.time <= Time.s_Time);
				foreach (var e in due) Guard(() => DestroyNow(e.obj));
			}
			finally
			{
				Input.EndFrame();
				s_InStep = false;
			}
			var error = s_Error;
			s_Error = null;
			error?.Throw();
		}

		/// <summary>Destroys every object, as loading a scene does (OnDisable/OnDestroy sent, their exceptions ignored).</summary>
		public static void Unload()
		{
			s_Resetting = true;
			try { foreach (var go in s_Objects.ToArray()) if (!go.m_Destroyed && go.m_Transform.m_Parent == null) Guard(() => DestroyNow(go)); }
			finally { s_Resetting = false; }
			s_Objects.Clear(); s_Coroutines.Clear(); s_DestroyQueue.Clear();
		}

		/// <summary>Unloads every object and resets time, input, prefs, screen, application and the records.</summary>
		public static void Reset()
		{
			Unload();
			s_Error = null;
			Time.ResetAll(); Input.ResetAll(); Screen.ResetAll(); Application.ResetAll(); Social.ResetAll(); Shader.ResetAll(); PlayerPrefs.DeleteAll();
			Graphics.Blits.Clear(); Graphics.DrawMeshCalls.Clear();
			AudioListener.volume = 1f; AudioListener.pause = false; RenderTexture.active = null; Camera.current = null;
			Random.seed = 0;
		}

		/// <summary>Waits for the http downloads started so far.</summary>
		public static void WaitForDownloads(int timeoutMilliseconds = 10000) => WWW.WaitAll(timeoutMilliseconds);

		/// <summary>
		/// Makes root a prefab asset: it and its children are never active (no messages, not found, not hit by rays), and
		/// Instantiate makes live copies. Call it before adding scripts, so that they are not woken.
		/// </summary>
		public static GameObject MakePrefab(GameObject root)
		{
			root.m_Asset = true;
			Sync(root);
			return root;
		}

		// ---- scene ----

		internal static void Register(GameObject go) { s_Objects.Add(go); Sync(go); }
		internal static IEnumerable<GameObject> LiveObjects() { foreach (var go in s_Objects.ToArray()) if (go.m_Live) yield return go; }
		internal static IEnumerable<T> Live<T>()
		{
			foreach (var go in LiveObjects())
				foreach (var c in go.m_Components.ToArray())
					if (c is T t && !c.m_Destroyed) yield return t;
		}
		internal static IEnumerable<Object> Find(Type type)
		{
			foreach (var go in LiveObjects())
			{
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.m_Components.ToArray()) if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
			}
		}

		// ---- activation: Awake, OnEnable, OnDisable ----

		// sends what go and its children need to match their active-in-hierarchy state
		internal static void Sync(GameObject go)
		{
			bool now = go.activeInHierarchy;
			if (now != go.m_Live)
			{
				go.m_Live = now;
				foreach (var c in go.m_Components.ToArray())
				{
					if (go.m_Live != now) break;
					if (c is Behaviour b && !b.m_Destroyed)
					{
						if (now && !b.m_Awoken) { b.m_Awoken = true; Guard(b.EngineAwake); }
						SyncBehaviour(b);
					}
				}
				if (!now) foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) StopCoroutines(mb, null);
			}
			foreach (var t in go.m_Transform.m_Children.ToArray()) Sync(t.m_GameObject);
		}

		internal static void Attach(Behaviour b)
		{
			b.m_Awoken = true;
			Guard(b.EngineAwake);
			SyncBehaviour(b);
		}

		internal static void SyncBehaviour(Behaviour b)
		{
			bool live = b.enabled && b.m_Awoken && !b.m_Dying && !b.m_Destroyed && b.m_GameObject != null && b.m_GameObject.m_Live;
			if (live == b.m_Live) return;
			b.m_Live = live;
			Guard(live ? b.EngineEnable : b.EngineDisable);
		}

		// ---- messages ----

		// methods of that name with at most one parameter, any access, on the type or its bases below MonoBehaviour
		internal static MethodInfo[] Methods(Type type, string name)
		{
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue((type, name), out var found)) return found;
				var list = new List<MethodInfo>();
				for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
							list.Add(m);
				return s_Methods[(type, name)] = list.ToArray();
			}
		}

		// a returned IEnumerator is started as a coroutine
		internal static bool Send(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
		{
			var methods = Methods(b.GetType(), name);
			if (methods.Length == 0) return false;
			var method = Array.Find(methods, m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? methods[0];
			var ps = method.GetParameters();
			Guard(() =>
			{
				object result;
				try { result = method.Invoke(b, ps.Length == 1 ? new[] { Argument(arg, ps[0].ParameterType) } : null); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
				if (result is IEnumerator routine) b.StartCoroutine(routine);
			});
			return true;
		}

		// An animation event passes itself or its parameter of the receiving method's type.
		static object Argument(object arg, Type type)
		{
			if (arg is AnimationEvent e && type != typeof(AnimationEvent))
				arg = type == typeof(string) ? e.stringParameter : type == typeof(float) ? e.floatParameter : type == typeof(int) ? e.intParameter : (object)e.objectReferenceParameter;
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			return type.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, type);
		}

		internal static bool SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (var c in go.m_Components.ToArray())
					if (c is MonoBehaviour b && !b.m_Destroyed) received |= Send(b, name, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}

		static void Guard(Action action)
		{
			if (!s_InStep && !s_Resetting) { action(); return; }
			try { action(); }
			catch (Exception e) when (!s_Resetting)
			{
				if (s_Error == null) s_Error = ExceptionDispatchInfo.Capture(e);
				else Console.Error.WriteLine("Exception: " + e);
			}
			catch (Exception) { }
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			// "<Name>d__N" is the compiler's type for the iterator method Name
			string type = routine?.GetType().Name ?? "";
			int a = type.IndexOf('<'), z = type.IndexOf('>');
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method ?? (a >= 0 && z > a ? type.Substring(a + 1, z - a - 1) : type) };
			if (routine == null || owner.m_GameObject == null || !owner.m_GameObject.m_Live)
			{
				if (routine != null) Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.m_Done = true;
				return c;
			}
			s_Coroutines.Add(c);
			Resume(c);
			return c;
		}

		// Runs to the next yield; null or anything else waits a frame, WaitForSeconds a time, a WWW or Coroutine their end, an IEnumerator runs nested.
		static void Resume(Coroutine c)
		{
			bool more = false;
			try { Guard(() => more = c.m_Routine.MoveNext()); }
			finally { if (!more && !c.m_Done) Finish(c); }
			if (!more || c.m_Done) return;
			var y = c.m_Routine.Current;
			c.m_Frame = Time.frameCount;
			c.m_Wait = y is IEnumerator nested ? StartCoroutine(c.m_Owner, nested, null) : y;
			if (y is WaitForSeconds w) c.m_Until = Time.s_Time + w.m_Seconds;
		}

		// Coroutines waiting on this one go on at once.
		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			s_Coroutines.Remove(c);
			foreach (var waiter in s_Coroutines.ToArray()) if (!waiter.m_Done && waiter.m_Wait == c) Resume(waiter);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (var c in s_Coroutines.ToArray())
				if (ReferenceEquals(c.m_Owner, owner) && (method == null || c.m_Method == method)) { c.m_Done = true; s_Coroutines.Remove(c); }
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float delay) { if (!Object.IsNull(obj)) s_DestroyQueue.Add((obj, Time.s_Time + delay)); }

		// OnDisable (if enabled and active), then OnDestroy (if awoken), down the hierarchy
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				go.m_Dying = true;
				Sync(go);
				var all = go.m_Transform.GetComponentsInChildren<Transform>(true);
				foreach (var t in all)
					foreach (var c in t.m_GameObject.m_Components.ToArray())
						if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) { Send(b, "OnDestroy"); StopCoroutines(b, null); }
				go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
				foreach (var t in all)
				{
					t.m_GameObject.m_Destroyed = true;
					foreach (var c in t.m_GameObject.m_Components) c.m_Destroyed = true;
					s_Objects.Remove(t.m_GameObject);
				}
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c)
			{
				c.m_Dying = true;
				if (c is Behaviour b) SyncBehaviour(b);
				if (c is MonoBehaviour mb) { if (mb.m_Awoken) Send(mb, "OnDestroy"); StopCoroutines(mb, null); }
				c.m_GameObject?.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object CloneAsset(Object original, string name)
		{
			var copy = original.CloneObject();
			copy.m_Id = Object.NextId();
			copy.m_Destroyed = copy.m_Dying = false;
			if (name != null) copy.name = name;
			return copy;
		}

		/// <summary>
		/// Copies a GameObject's hierarchy (for a component, returns the matching copy) named "Name(Clone)". Components are
		/// copied field by field; script fields pointing into the hierarchy (also in arrays, lists and [Serializable]
		/// objects) are pointed at the copies, and delegates are left empty. Other objects are copied alone.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? (original as Component)?.m_GameObject;
			if (source == null) return CloneAsset(original, original.name + "(Clone)");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(source, map);
			root.name = source.name + "(Clone)";
			root.m_Transform.m_LocalPosition = position ?? source.m_Transform.position;
			root.m_Transform.m_LocalRotation = rotation ?? source.m_Transform.rotation;
			foreach (var copy in map.Values)
				for (var t = copy.GetType(); copy is Component && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
					RemapFields(copy, t, map, 0);
			foreach (var t in root.m_Transform.GetComponentsInChildren<Transform>(true)) s_Objects.Add(t.m_GameObject);
			Sync(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source);
			map[source] = go;
			foreach (var c in source.m_Components)
			{
				var copy = (Component)CloneAsset(c, null);
				copy.m_GameObject = go;
				copy.OnCloned();
				go.m_Components.Add(copy);
				if (copy is Transform t) go.m_Transform = t;
				map[c] = copy;
			}
			foreach (var child in source.m_Transform.m_Children)
			{
				var ct = CloneTree(child.m_GameObject, map).m_Transform;
				ct.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(ct);
			}
			return go;
		}

		static void RemapFields(object target, Type type, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.FieldType.IsValueType && f.GetValue(target) is object value) f.SetValue(target, value is Delegate ? null : Remap(value, map, depth));
		}

		static object Remap(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var type = value.GetType();
			if (depth > 8) return value;
			if (value is Array a && a.Rank == 1)
			{
				var arr = (Array)a.Clone();
				if (!type.GetElementType().IsPrimitive) for (int i = 0; i < arr.Length; i++) if (arr.GetValue(i) is object item) arr.SetValue(Remap(item, map, depth + 1), i);
				return arr;
			}
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(item == null ? null : Remap(item, map, depth + 1));
				return copy;
			}
#pragma warning disable SYSLIB0050 // [Serializable] marks the classes Unity copies by value
			bool serializable = (type.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
			if (type.IsClass && serializable && !(value is Delegate) && type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Object).Assembly)
			{
				var copy = s_MemberwiseClone.Invoke(value, null);
				for (var t = type; t != null && t != typeof(object); t = t.BaseType) RemapFields(copy, t, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
