// Stand-in for Unity's physics types (not the real engine): colliders are axis-aligned boxes in
// world space, a Rigidbody only moves by its velocity on each fixed step (no gravity, no collision),
// Physics.Raycast tests rays against the collider boxes, a wheel's ground contact is set by the host,
// and Gizmos only counts its draw calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The collider's box in world space; a collider without a shape of its own is a point.
		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		// The axis-aligned world box around the 8 corners of a local box put through the transform.
		internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
		{
			Vector3 min = Vector3.zero, max = Vector3.zero;
			for (int i = 0; i < 8; i++) {
				Vector3 corner = new Vector3(
					center.x + ((i & 1) == 0 ? -0.5f : 0.5f) * size.x,
					center.y + ((i & 2) == 0 ? -0.5f : 0.5f) * size.y,
					center.z + ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
				Vector3 p = transform.TransformPoint(corner);
				if (i == 0) {
					min = p;
					max = p;
				} else {
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds()
		{
			return LocalBoxToWorld(center, size);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		internal float radius = 0.5f;
		internal float height = 2f;

		// Upright capsule (Unity's default Y direction) taken as its enclosing box.
		internal override Bounds WorldBounds()
		{
			return LocalBoxToWorld(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f));
		}
	}

	// Unity 3.x's legacy collider; the game only switches it off.
	public class RaycastCollider : Collider
	{
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
	}

	public struct WheelHit
	{
		public Collider collider;
	}

	// The host plays the ground contact: SetGround(collider) while the wheel touches it, SetGround(null) when it leaves.
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public JointSpring suspensionSpring;
		internal Collider ground;

		internal void SetGround(Collider c)
		{
			ground = c;
		}

		public bool isGrounded {
			get { return ground != null; }
		}

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			hit.collider = ground;
			return ground != null;
		}

		// The wheel's sphere taken as its box around the wheel's centre.
		internal override Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.one * (radius * 2f));
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float angularDrag = 0.05f;
		public Vector3 centerOfMass = Vector3.zero;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;
		// The velocity change of the forces added since the last step: as in Unity, a force acts at the
		// next physics step, so a velocity set after AddForce does not cancel it.
		Vector3 pendingChange = Vector3.zero;

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			switch (mode) {
			case ForceMode.Force: pendingChange = pendingChange + force * (Time.fixedDeltaTime / mass); break;
			case ForceMode.Acceleration: pendingChange = pendingChange + force * Time.fixedDeltaTime; break;
			case ForceMode.Impulse: pendingChange = pendingChange + force / mass; break;
			case ForceMode.VelocityChange: pendingChange = pendingChange + force; break;
			}
		}

		void FixedUpdate()
		{
			if (isKinematic)
				return;
			velocity = velocity + pendingChange;
			pendingChange = Vector3.zero;
			Vector3 step = velocity * Time.fixedDeltaTime;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
			transform.position = transform.position + step;
		}
	}

	public struct ContactPoint
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;

		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
	}

	// Made by the host when it delivers OnCollisionEnter/Exit: the other collider and the contact's
	// normal (pointing from the other collider towards the receiver, as Unity gives it).
	public class Collision
	{
		Collider m_Collider;
		ContactPoint[] m_Contacts;

		public Collision(Collider other, Vector3 normal)
		{
			m_Collider = other;
			ContactPoint contact = new ContactPoint();
			contact.m_Point = other.transform.position;
			contact.m_Normal = normal;
			m_Contacts = new ContactPoint[] { contact };
		}

		public Collider collider { get { return m_Collider; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
		public GameObject gameObject { get { return m_Collider.gameObject; } }
		public Transform transform { get { return m_Collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform {
			get { return collider != null ? collider.transform : null; }
		}
	}

	public static class Physics
	{
		// Every layer but 2, "Ignore Raycast".
		internal const int DefaultRaycastLayers = ~(1 << 2);

		static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		// Nearest box of an enabled collider on an active object in the mask that the ray enters
		// within distance (a ray starting inside a box does not hit it). Wheels are not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (GameObject go in Host.world) {
				if (!go.active || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Collider c in go.GetComponents<Collider>()) {
					if (!c.enabled || c is WheelCollider)
						continue;
					Bounds b = c.WorldBounds();
					float t;
					Vector3 normal;
					if (RayBox(origin, dir, b.min, b.max, out t, out normal)
						&& t <= distance && (!found || t < hitInfo.distance)) {
						found = true;
						hitInfo.distance = t;
						hitInfo.point = origin + dir * t;
						hitInfo.normal = normal;
						hitInfo.collider = c;
					}
				}
			}
			return found;
		}

		// Slab method: the distance at which the ray enters the box and the normal of the face it enters by.
		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tNear, out Vector3 normal)
		{
			tNear = float.NegativeInfinity;
			normal = Vector3.zero;
			float tFar = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0) {
					if (o[i] < min[i] || o[i] > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) {
					float tmp = t1; t1 = t2; t2 = tmp;
					s = 1f;
				}
				if (t1 > tNear) {
					tNear = t1;
					axis = i;
					sign = s;
				}
				if (t2 < tFar)
					tFar = t2;
				if (tNear > tFar)
					return false;
			}
			if (axis < 0 || tNear < 0)
				return false;
			normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
			return true;
		}

		// Recorded only: nothing collides here. The host may ask it when it plays contacts.
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore)
				ignoredLayerPairs.Add(key);
			else
				ignoredLayerPairs.Remove(key);
		}

		internal static bool IsLayerCollisionIgnored(int layer1, int layer2)
		{
			return ignoredLayerPairs.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}

		internal static void Reset()
		{
			ignoredLayerPairs.Clear();
		}
	}

	// Editor drawing: nothing is drawn, the calls are counted so a test can see gizmo code ran.
	public static class Gizmos
	{
		public static Color color = Color.white;
		internal static int drawCount;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
			drawCount++;
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			drawCount++;
		}

		public static void DrawRay(Vector3 from, Vector3 direction)
		{
			drawCount++;
		}
	}
}
