// Plain stand-in for the Unity engine: Camera (perspective projection over the screen), rays, colliders, ray casts, Rigidbody and Collision,
// and each frame's physics: bodies move by their velocities; trigger and collision messages come from boxes compared by their world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Screen coordinates are pixels from the bottom-left of Screen.width x Screen.height (or the target texture).</summary>
	public class Camera : Behaviour
	{
		float? m_Aspect;
		public float fieldOfView { get; set; } = 60f;
		public float fov { get => fieldOfView; set => fieldOfView = value; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float near { get => nearClipPlane; set => nearClipPlane = value; }
		public float farClipPlane { get; set; } = 1000f;
		public float far { get => farClipPlane; set => farClipPlane = value; }
		public float aspect { get => m_Aspect ?? (float)pixelWidth / pixelHeight; set => m_Aspect = value; }
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public RenderTexture targetTexture { get; set; }
		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
		public Rect pixelRect => new Rect(0, 0, pixelWidth, pixelHeight);

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main { get { foreach (var c in Engine.Live<Camera>()) if (c.enabled && c.tag == "MainCamera") return c; return null; } }
		public static Camera mainCamera => main;
		public static Camera current { get; internal set; }
		public static Camera[] allCameras => new List<Camera>(Engine.Live<Camera>()).FindAll(c => c.enabled).ToArray();

		float HalfHeight(float distance) => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * distance;

		/// <summary>Pixels, and in z the distance along the camera's forward.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfHeight(d.z);
			return hh == 0f ? new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, d.z)
				: new Vector3((d.x / (hh * aspect) + 1f) * 0.5f * pixelWidth, (d.y / hh + 1f) * 0.5f * pixelHeight, d.z);
		}
		/// <summary>The point at pixel (x, y) and distance z along the camera's forward.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight(position.z);
			var local = new Vector3((position.x / pixelWidth * 2f - 1f) * hh * aspect, (position.y / pixelHeight * 2f - 1f) * hh, position.z);
			return transform.position + transform.rotation * local;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			var origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
		}
	}

	public struct Ray
	{
		Vector3 m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
		public Vector3 GetPoint(float distance) => origin + m_Direction * distance;
		public override string ToString() => "Origin: " + origin + ", Dir: " + m_Direction;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? collider.GetComponent<Rigidbody>() : null;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>Against this collider only: false when disabled or inactive, beyond distance, or when the ray starts inside.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default;
			if (!enabled || !gameObject.activeInHierarchy || !Intersect(ray, out float d, out Vector3 n) || d > distance) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
			return true;
		}
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.zero; return false; }
	}

	/// <summary>An oriented box: center and size in local space, under the transform's world matrix (scale included).</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.zero;
			var inv = transform.localToWorldMatrix.inverse;
			// t stays a world distance: the world direction has length 1
			Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction), lo = center - size * 0.5f, hi = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity, sign = 0f;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i], s = -1f;
				if (t1 > t2) { (t1, t2) = (t2, t1); s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f) return false;
			distance = tmin;
			var n = Vector3.zero;
			n[axis] = sign;
			// normals go through the inverse transpose
			normal = new Vector3(inv.m00 * n.x + inv.m10 * n.y + inv.m20 * n.z, inv.m01 * n.x + inv.m11 * n.y + inv.m21 * n.z, inv.m02 * n.x + inv.m12 * n.y + inv.m22 * n.z).normalized;
			return true;
		}
	}

	/// <summary>Holds its mesh; ray casts do not hit it.</summary>
	public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }

	public static class Physics
	{
		static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Not Unity API: a frame's physics, run by Engine.Step after FixedUpdate. A non-kinematic body moves by its velocity and turns by
		/// its angular velocity (radians a second). Then, for each pair of enabled boxes on active objects, one with a rigidbody (on its
		/// object), whose world bounds overlap: with a trigger, both objects get OnTriggerStay(the other collider); two solid ones get
		/// OnCollisionEnter(Collision) when they start to overlap and OnCollisionExit when they stop, the Collision naming the other.
		/// </summary>
		internal static void Simulate(float deltaTime)
		{
			foreach (var body in Engine.Live<Rigidbody>())
			{
				if (body.isKinematic) continue;
				var t = body.transform;
				t.position += body.velocity * deltaTime;
				float w = body.angularVelocity.magnitude;
				if (w > 0f) t.rotation = Quaternion.AngleAxis(w * deltaTime * Mathf.Rad2Deg, body.angularVelocity / w) * t.rotation;
			}
			var boxes = new List<BoxCollider>(Engine.Live<BoxCollider>()).FindAll(c => c.enabled);
			var bodies = boxes.ConvertAll(c => c.GetComponent<Rigidbody>());
			var bounds = boxes.ConvertAll(WorldBounds);
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = 0; bodies[i] != null && j < boxes.Count; j++)
				{
					// a pair of two bodies is taken once, from its first
					if (bodies[j] == bodies[i] || (bodies[j] != null && j < i) || !Overlap(bounds[i], bounds[j])) continue;
					Collider a = boxes[i], b = boxes[j];
					if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerStay", b); Send(b, "OnTriggerStay", a); }
					else touching.Add((a, b));
				}
			foreach (var pair in touching) if (!s_Touching.Contains(pair)) Contact(pair, "OnCollisionEnter");
			foreach (var pair in s_Touching) if (!touching.Contains(pair)) Contact(pair, "OnCollisionExit");
			s_Touching = touching;
		}

		static (Vector3 min, Vector3 max) WorldBounds(BoxCollider box)
		{
			var m = box.transform.localToWorldMatrix;
			Vector3 min = Vector3.one * float.PositiveInfinity, max = -min;
			for (int corner = 0; corner < 8; corner++)
			{
				var p = m.MultiplyPoint3x4(box.center + Vector3.Scale(box.size * 0.5f, new Vector3((corner & 1) * 2 - 1, (corner & 2) - 1, (corner & 4) / 2 - 1)));
				for (int k = 0; k < 3; k++) { min[k] = Math.Min(min[k], p[k]); max[k] = Math.Max(max[k], p[k]); }
			}
			return (min, max);
		}

		static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
		{
			for (int k = 0; k < 3; k++) if (a.max[k] < b.min[k] || b.max[k] < a.min[k]) return false;
			return true;
		}

		static void Send(Collider to, string message, object arg) => Engine.SendMessage(to.gameObject, message, arg, true, SendMessageOptions.DontRequireReceiver);

		// a destroyed collider gets no message
		static void Contact((Collider a, Collider b) pair, string message)
		{
			if (!pair.a || !pair.b) return;
			Send(pair.a, message, new Collision(pair.b) { rigidbody = pair.b.GetComponent<Rigidbody>() });
			Send(pair.b, message, new Collision(pair.a) { rigidbody = pair.a.GetComponent<Rigidbody>() });
		}

		/// <summary>The nearest hit among enabled colliders on active objects whose layer is in the mask (default: all).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = default;
			bool found = false;
			foreach (var c in Engine.Live<Collider>())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out var h, distance) && (!found || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					found = true;
				}
			return found;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = -1) => Raycast(ray, out _, distance, layerMask);
	}

	/// <summary>Moved by its velocities each frame unless kinematic (Physics.Simulate).</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
	}

	/// <summary>What OnCollisionEnter/Exit receive from Physics.Simulate.</summary>
	public class Collision
	{
		GameObject m_GameObject;
		public Collision() { }
		public Collision(Collider collider) { this.collider = collider; }
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get; set; }
		public Vector3 relativeVelocity { get; set; }
		/// <summary>The other object: as set, else the rigidbody's, else the collider's.</summary>
		public GameObject gameObject
		{
			get => m_GameObject != null ? m_GameObject : rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
			set => m_GameObject = value;
		}
		public Transform transform => gameObject != null ? gameObject.transform : null;
	}
}
