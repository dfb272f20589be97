// Plain stand-in for Unity, written here: colliders, Rigidbody (state only), Collision and Physics ray casts against the colliders' shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		bool m_Enabled = true, m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// The world axis-aligned box around the collider.
		public abstract Bounds bounds { get; }

		// Where the ray (of unit direction) first enters the shape; a ray starting inside does not hit, as in Unity.
		internal abstract bool Cast(Ray ray, out float distance, out Vector3 normal);

		// Enabled on an active object: what Physics and Collider.Raycast see.
		internal bool InWorld { get { return m_Enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			Vector3 n;
			if (!InWorld || !Cast(ray, out d, out n) || d > maxDistance) return false;
			hitInfo.point = ray.GetPoint(d);
			hitInfo.normal = n;
			hitInfo.distance = d;
			hitInfo.collider = this;
			hitInfo.rigidbody = attachedRigidbody;
			return true;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		internal override void CopyFrom(Component src)
		{
			Collider c = (Collider)src;
			m_Enabled = c.m_Enabled;
			m_IsTrigger = c.m_IsTrigger;
		}

		// ---- shape helpers ----

		// An oriented box given in the object's own space (so the object's scale and rotation apply).
		internal bool CastLocalBox(Vector3 center, Vector3 size, Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Matrix4x4 w = transform.worldToLocalMatrix;
			Vector3 o = w.MultiplyPoint3x4(ray.origin), d = w.MultiplyVector(ray.direction);
			Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
			}
			if (axis < 0 || tmax < tmin || tmin < 0f) return false;
			Vector3 ln = Vector3.zero;
			ln[axis] = d[axis] > 0f ? -1f : 1f;
			normal = w.transpose.MultiplyVector(ln).normalized;
			distance = tmin;
			return true;
		}

		internal Bounds LocalBoxBounds(Vector3 center, Vector3 size)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}

		internal static bool CastSphere(Vector3 c, float r, Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r;
			if (cc <= 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0f) return false;
			distance = t;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}

		internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center = Vector3.zero, m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		public override Bounds bounds { get { return LocalBoxBounds(m_Center, m_Size); } }
		internal override bool Cast(Ray ray, out float distance, out Vector3 normal) { return CastLocalBox(m_Center, m_Size, ray, out distance, out normal); }

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			BoxCollider c = (BoxCollider)src;
			m_Center = c.m_Center;
			m_Size = c.m_Size;
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 m_Center = Vector3.zero;
		float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		float WorldRadius { get { Vector3 s = transform.lossyScale; return m_Radius * MaxAbs(MaxAbs(s.x, s.y), s.z); } }

		public override Bounds bounds { get { float r = WorldRadius * 2f; return new Bounds(transform.TransformPoint(m_Center), new Vector3(r, r, r)); } }
		internal override bool Cast(Ray ray, out float distance, out Vector3 normal) { return CastSphere(transform.TransformPoint(m_Center), WorldRadius, ray, out distance, out normal); }

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			SphereCollider c = (SphereCollider)src;
			m_Center = c.m_Center;
			m_Radius = c.m_Radius;
		}
	}

	public class CapsuleCollider : Collider
	{
		Vector3 m_Center = Vector3.zero;
		float m_Radius = 0.5f, m_Height = 2f;
		int m_Direction = 1;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		// 0, 1, 2: the capsule's axis is the object's X, Y or Z.
		public int direction { get { return m_Direction; } set { m_Direction = value; } }

		// The world segment between the centres of the end caps, and the world radius.
		void WorldShape(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale;
			int i = Mathf.Clamp(m_Direction, 0, 2);
			r = m_Radius * MaxAbs(s[(i + 1) % 3], s[(i + 2) % 3]);
			Vector3 axis = Vector3.zero;
			axis[i] = 1f;
			float half = Math.Max(0f, m_Height * Math.Abs(s[i]) * 0.5f - r);
			Vector3 c = transform.TransformPoint(m_Center), dir = transform.TransformDirection(axis);
			a = c - dir * half;
			b = c + dir * half;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 a, b;
				float r;
				WorldShape(out a, out b, out r);
				Bounds box = new Bounds(a, new Vector3(r, r, r) * 2f);
				box.Encapsulate(new Bounds(b, new Vector3(r, r, r) * 2f));
				return box;
			}
		}

		internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 a, b;
			float r;
			WorldShape(out a, out b, out r);
			distance = float.PositiveInfinity;
			normal = Vector3.zero;
			Vector3 ab = b - a;
			float len = ab.magnitude;
			Vector3 u = len > 0f ? ab / len : Vector3.up;
			// Inside (closest point of the segment nearer than r): no hit.
			float s0 = Mathf.Clamp(Vector3.Dot(ray.origin - a, u), 0f, len);
			if ((ray.origin - (a + u * s0)).sqrMagnitude <= r * r) return false;
			float d;
			Vector3 n;
			if (CastSphere(a, r, ray, out d, out n) && d < distance) { distance = d; normal = n; }
			if (CastSphere(b, r, ray, out d, out n) && d < distance) { distance = d; normal = n; }
			// The side: the ray against the infinite cylinder, kept where it falls between the caps.
			Vector3 oc = ray.origin - a;
			Vector3 dp = ray.direction - u * Vector3.Dot(ray.direction, u), op = oc - u * Vector3.Dot(oc, u);
			float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(dp, op), qc = Vector3.Dot(op, op) - r * r;
			float disc = qb * qb - 4f * qa * qc;
			if (qa > 1e-12f && disc >= 0f)
			{
				float t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
				float along = Vector3.Dot(oc + ray.direction * t, u);
				if (t >= 0f && along >= 0f && along <= len && t < distance)
				{
					distance = t;
					Vector3 p = ray.GetPoint(t);
					normal = (p - (a + u * along)).normalized;
				}
			}
			return !float.IsPositiveInfinity(distance);
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			CapsuleCollider c = (CapsuleCollider)src;
			m_Center = c.m_Center;
			m_Radius = c.m_Radius;
			m_Height = c.m_Height;
			m_Direction = c.m_Direction;
		}
	}

	// The mesh is taken as its bounds: a box in the object's space.
	public class MeshCollider : Collider
	{
		Mesh m_SharedMesh;
		bool m_Convex;

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
		public bool convex { get { return m_Convex; } set { m_Convex = value; } }

		public override Bounds bounds
		{
			get
			{
				if (m_SharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = m_SharedMesh.bounds;
				return LocalBoxBounds(b.center, b.size);
			}
		}

		/// <summary>
		/// Only the box of the mesh's bounds is tested, and convex is stored without changing that.
		/// Unity's MeshCollider casts against the mesh's triangles, or against their convex hull
		/// when convex is set. So a ray here can hit the empty corners of that box, where Unity
		/// would find no surface.
		/// </summary>
		internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			if (m_SharedMesh == null) return false;
			Bounds b = m_SharedMesh.bounds;
			return CastLocalBox(b.center, b.size, ray, out distance, out normal);
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			MeshCollider c = (MeshCollider)src;
			m_SharedMesh = c.m_SharedMesh;
			m_Convex = c.m_Convex;
		}
	}

	/// <summary>
	/// Nothing reads these values: no step applies velocity or gravity, so the body never moves.
	/// Unity's physics step moves a non-kinematic body by them.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }

		internal override void CopyFrom(Component src)
		{
			Rigidbody r = (Rigidbody)src;
			isKinematic = r.isKinematic;
			useGravity = r.useGravity;
			velocity = r.velocity;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	// What OnCollision* receives: the other object of the pair.
	public class Collision
	{
		internal Collider m_Collider;
		internal ContactPoint[] m_Contacts;

		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		// Every hit of the ray within maxDistance on colliders whose layer is in the mask, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				RaycastHit h;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, maxDistance)) hits.Add(h);
			}
			// Sorting by distance puts the nearest hit first, which Physics.Raycast below relies
			// on when it takes hits[0]. Unity's RaycastAll returns its hits in no set order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
	}
}
