// Plain stand-in for the Unity engine: Object, Component, Behaviour, MonoBehaviour, GameObject, Transform, coroutine types and attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's core object model: objects carry an instance ID and compare equal to null
	/// once destroyed, components forward their lookups and messages to their GameObject, and a
	/// GameObject keeps its component list with its Transform always first. Transforms form the
	/// hierarchy; world position, rotation and scale are worked out each time from the local values
	/// up the parent chain. Activation, enabling, coroutines, Destroy, Instantiate and searches are
	/// handed to Engine, which sends Awake, OnEnable and the other messages by name through
	/// reflection.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int s_NextId;
		internal static int NextId() => System.Threading.Interlocked.Increment(ref s_NextId);
		internal int m_Id = NextId();
		internal bool m_Destroyed, m_Dying;
		string m_Name = "";

		public virtual string name { get => m_Name; set => m_Name = value; }
		public int GetInstanceID() => m_Id;

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		/// <summary>A destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
		public override int GetHashCode() => m_Id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal virtual Object CloneObject() => (Object)MemberwiseClone();

		/// <summary>Takes effect at the end of the frame (after delay t).</summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.QueueDestroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
		/// <summary>Searches active objects' components (or GameObjects).</summary>
		public static Object FindObjectOfType(Type type) { foreach (var o in Engine.Find(type)) return o; return null; }
		public static Object[] FindObjectsOfType(Type type) => new List<Object>(Engine.Find(type)).ToArray();
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public Collider collider => GetComponent<Collider>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.SendMessage(methodName, value, options);

		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		internal bool m_Awoken, m_Live;
		public bool enabled { get => m_Enabled; set { if (m_Enabled != value) { m_Enabled = value; Engine.SyncBehaviour(this); } } }
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		internal override void OnCloned() => m_Awoken = m_Live = false;
	}

	/// <summary>Unity's messages (Awake, Start, Update, ...) are found by name on the script and called by Engine.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		internal override void EngineAwake() => Engine.Send(this, "Awake");
		internal override void EngineEnable() => Engine.Send(this, "OnEnable");
		internal override void EngineDisable() => Engine.Send(this, "OnDisable");
		internal override void OnCloned() { base.OnCloned(); m_Started = false; }

		/// <summary>Runs to the first yield now; stops when the object is deactivated or destroyed (not when disabled).</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var ms = Engine.Methods(GetType(), methodName);
			if (ms.Length == 0) throw new MissingMethodException(GetType().Name, methodName);
			return Engine.StartCoroutine(this, (IEnumerator)ms[0].Invoke(this, ms[0].GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}
		/// <summary>Stops this script's coroutines that run the iterator method of that name.</summary>
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
		public void Invoke(string methodName, float time) => StartCoroutine(InvokeRoutine(methodName, time));
		IEnumerator InvokeRoutine(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Send(this, methodName);
		}
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>A started coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal object m_Wait;
		internal int m_Frame;
		internal double m_Until;
		internal bool m_Done;
		internal Coroutine() { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true, m_Live, m_Asset;

		public int layer { get; set; }
		/// <summary>
		/// This stub accepts any string as a tag, and FindGameObjectWithTag then returns null for a
		/// tag no object has; Unity throws when a tag is not defined in the tag manager, both when
		/// setting it and when searching for it.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}
		internal GameObject(GameObject source) { name = source.name; layer = source.layer; tag = source.tag; m_ActiveSelf = source.m_ActiveSelf; }

		public Transform transform => m_Transform;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => m_ActiveSelf && !m_Asset && !m_Dying && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
		/// <summary>Unity 3's flag: reads and sets this object's own state only.</summary>
		public bool active { get => m_ActiveSelf; set => SetActive(value); }
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.Sync(this);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (var t in m_Transform.GetComponentsInChildren<Transform>(true)) t.m_GameObject.m_ActiveSelf = state;
			Engine.Sync(this);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>Adds required components first; Awake and OnEnable run now when the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.m_Type.IsAbstract && GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is Behaviour b && m_Live) Engine.Attach(b);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() => new List<Component>(m_Components).FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		/// <summary>Self or a descendant; one on an active object is preferred.</summary>
		public T GetComponentInChildren<T>()
		{
			var all = GetComponentsInChildren<T>(true);
			foreach (var c in all) if (((Component)(object)c).m_GameObject.activeInHierarchy) return c;
			// When every match is on an inactive object, this stub still returns the first match.
			// Unity's GetComponentInChildren without includeInactive looks only at active objects
			// and gives null in that case.
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(m_Transform, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !t.m_GameObject.activeInHierarchy) return;
			foreach (var c in t.m_GameObject.m_Components) if (c is T x) list.Add(x);
			foreach (var child in t.m_Children) Collect(child, list, includeInactive);
		}

		/// <summary>Calls the method on every MonoBehaviour of this active object, disabled ones too.</summary>
		public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.SendMessage(this, methodName, value, true, options);

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in Engine.LiveObjects()) if (go.tag == tag) return go;
			return null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal override void OnCloned() { m_Children = new List<Transform>(); m_Parent = null; }

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition);
			set => m_LocalPosition = m_Parent == null ? value : m_Parent.localToWorldMatrix.inverse.MultiplyPoint3x4(value);
		}
		public Quaternion rotation
		{
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		/// <summary>Setting it keeps the world position, rotation and (axis-aligned) scale, like Unity.</summary>
		public Transform parent
		{
			get => m_Parent;
			set
			{
				if (value == m_Parent) return;
				for (var p = value; p != null; p = p.m_Parent) if (p == this) throw new InvalidOperationException("Cannot parent a transform to itself or its child.");
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				m_Parent?.m_Children.Remove(this);
				m_Parent = value;
				value?.m_Children.Add(this);
				position = pos;
				rotation = rot;
				var ps = value == null ? Vector3.one : value.lossyScale;
				m_LocalScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
				Engine.Sync(m_GameObject);
			}
		}
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		/// <summary>A descendant by a '/' separated path of child names (inactive children included).</summary>
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
				if ((t = t.m_Children.Find(c => c.m_GameObject.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

		/// <summary>In local space, as Quaternion.Euler.</summary>
		public void Rotate(Vector3 eulerAngles) => m_LocalRotation *= Quaternion.Euler(eulerAngles);
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
		}
		public Vector3 TransformPoint(Vector3 position) => localToWorldMatrix.MultiplyPoint3x4(position);
		public Vector3 InverseTransformPoint(Vector3 position) => localToWorldMatrix.inverse.MultiplyPoint3x4(position);
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	/// <summary>
	/// The menu name is ignored here. In Unity it only decides where the script appears in the
	/// editor's Component menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	/// <summary>
	/// Only the one-type constructor exists here, while Unity's RequireComponent also takes two or
	/// three types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { internal readonly Type m_Type; public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
