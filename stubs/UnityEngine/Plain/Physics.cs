// Stand-in for UnityEngine physics (Unity engine, not rebuilt): Physics, Collider and its kinds, Rigidbody(2D),
// CharacterController, RaycastHit, ControllerColliderHit, CollisionFlags. No physics is simulated: rays asked of the
// scene hit nothing (a ray asked of one collider hits its box); of contacts only a character controller entering a
// trigger's box is reported. Colliders keep their shape and give their real world bounds; a
// CharacterController moves its transform, standing on a flat ground at the height it was placed.
// Component settings are serialized fields ([field: SerializeField]) so that Instantiate copies them, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return new RaycastHit[0];
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			return false;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
		}

		private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		private static readonly Dictionary<Type, bool> listens = new Dictionary<Type, bool>();

		// The physics step's trigger contacts: a script with OnTriggerEnter on an object with an enabled trigger collider
		// hears of each enabled character controller whose box comes to overlap the trigger's box (once, until it leaves).
		internal static void ReportTriggers(IEnumerable<Behaviour> running)
		{
			List<Collider> triggers = running.Where(b => Listens(b.GetType())).SelectMany(b => b.GetComponents<Collider>())
				.Where(c => c.enabled && c.isTrigger).Distinct().ToList();
			touching.RemoveWhere(pair => !triggers.Contains(pair.Item1));
			if (triggers.Count == 0)
			{
				return;
			}
			CharacterController[] movers = Object.FindObjectsOfType<CharacterController>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
			foreach (Collider trigger in triggers)
			{
				foreach (CharacterController mover in movers)
				{
					if (!trigger.bounds.Intersects(mover.bounds))
					{
						touching.Remove((trigger, mover));
					}
					else if (touching.Add((trigger, mover)))
					{
						trigger.gameObject.SendMessage("OnTriggerEnter", mover, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		private static bool Listens(Type type)
		{
			if (!listens.TryGetValue(type, out bool found))
			{
				found = type.GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null;
				listens[type] = found;
			}
			return found;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }

		public float distance { get; set; }

		public Collider collider { get; set; }

		public Transform transform
		{
			get { return (collider == null) ? null : collider.transform; }
		}
	}

	public class Collider : Component
	{
		[field: SerializeField]
		public bool enabled { get; set; } = true;

		[field: SerializeField]
		public bool isTrigger { get; set; }

		// The world axis-aligned box around the collider's shape.
		public Bounds bounds
		{
			get
			{
				Vector3 center;
				Vector3 size;
				LocalBox(out center, out size);
				Vector3 half = size * 0.5f;
				Vector3 min = Vector3.zero;
				Vector3 max = Vector3.zero;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = transform.TransformPoint(center + new Vector3(((i & 1) == 0) ? -half.x : half.x, ((i & 2) == 0) ? -half.y : half.y, ((i & 4) == 0) ? -half.z : half.z));
					min = (i == 0) ? corner : new Vector3(Mathf.Min(min.x, corner.x), Mathf.Min(min.y, corner.y), Mathf.Min(min.z, corner.z));
					max = (i == 0) ? corner : new Vector3(Mathf.Max(max.x, corner.x), Mathf.Max(max.y, corner.y), Mathf.Max(max.z, corner.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// A ray asked of a collider hits its world box (an enabled collider with a shape), within the distance.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float hit;
			if (!enabled || bounds.size == Vector3.zero || !bounds.IntersectRay(ray, out hit) || hit > distance)
			{
				return false;
			}
			hitInfo = new RaycastHit { point = ray.origin + ray.direction * hit, distance = hit, collider = this };
			return true;
		}

		// The shape's box in the collider's own space.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
		}
	}

	public class BoxCollider : Collider
	{
		[field: SerializeField]
		public Vector3 center { get; set; }

		[field: SerializeField]
		public Vector3 size { get; set; } = Vector3.one;

		internal override void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = this.center;
			size = this.size;
		}
	}

	public class SphereCollider : Collider
	{
		[field: SerializeField]
		public Vector3 center { get; set; }

		[field: SerializeField]
		public float radius { get; set; } = 0.5f;

		internal override void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = this.center;
			size = Vector3.one * (radius * 2f);
		}
	}

	public class CapsuleCollider : Collider
	{
		[field: SerializeField]
		public Vector3 center { get; set; }

		[field: SerializeField]
		public float radius { get; set; } = 0.5f;

		[field: SerializeField]
		public float height { get; set; } = 2f;

		// The axis of the capsule: 0 = X, 1 = Y, 2 = Z.
		[field: SerializeField]
		public int direction { get; set; } = 1;

		internal override void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = this.center;
			float length = Mathf.Max(height, radius * 2f);
			size = new Vector3((direction == 0) ? length : radius * 2f, (direction == 1) ? length : radius * 2f, (direction == 2) ? length : radius * 2f);
		}
	}

	public class MeshCollider : Collider
	{
		[field: SerializeField]
		public Mesh sharedMesh { get; set; }
	}

	public class TerrainCollider : Collider
	{
	}

	public class Collider2D : Behaviour
	{
	}

	public class Rigidbody2D : Component
	{
		// No force moves anything: there is no simulation.
		public void AddForce(Vector2 force)
		{
		}
	}

	public class Rigidbody : Component
	{
		[field: SerializeField]
		public bool isKinematic { get; set; }

		[field: SerializeField]
		public bool useGravity { get; set; } = true;
	}

	[System.Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class ControllerColliderHit
	{
	}

	public class CharacterController : Collider
	{
		private bool grounded;
		private bool placed;
		private float groundHeight;
		private Vector3 lastPosition;
		private Vector3 lastVelocity;

		[field: SerializeField]
		public float radius { get; set; } = 0.5f;

		[field: SerializeField]
		public float height { get; set; } = 2f;

		[field: SerializeField]
		public Vector3 center { get; set; }

		[field: SerializeField]
		public bool detectCollisions { get; set; } = true;

		public bool isGrounded
		{
			get { return grounded; }
		}

		public Vector3 velocity
		{
			get { return lastVelocity; }
		}

		// Moves the transform by motion. The ground is flat at the height the character stood when it was first
		// moved or last placed by the game (set its position): it does not sink below it, and is grounded on it.
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled)
			{
				return CollisionFlags.None;
			}
			Vector3 position = transform.position;
			if (!placed || position != lastPosition)
			{
				groundHeight = position.y;
				placed = true;
			}
			Vector3 target = position + motion;
			CollisionFlags flags = CollisionFlags.None;
			grounded = false;
			if (target.y <= groundHeight)
			{
				target.y = groundHeight;
				grounded = true;
				flags = CollisionFlags.Below;
			}
			transform.position = target;
			lastPosition = transform.position;
			lastVelocity = (Time.deltaTime > 0f) ? (target - position) / Time.deltaTime : Vector3.zero;
			return flags;
		}

		// Moves at speed (per second) along the ground; gravity keeps it on the ground.
		public bool SimpleMove(Vector3 speed)
		{
			Vector3 motion = new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
			motion.y = Physics.gravity.y * Time.deltaTime;
			Move(motion);
			return grounded;
		}

		internal override void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = this.center;
			size = new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f);
		}
	}
}
