// Stand-in for the Unity engine (UnityEngine): sound, camera, particles, colliders, rigid bodies and a
// plain 2D physics pass, with only the members the game calls. Nothing is drawn or heard: a played
// sound is printed. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;

		public void Play()
		{
			Engine.Print("sound", clip.name);
		}
	}

	public class Camera : Component
	{
		public Color backgroundColor;
	}

	/// <summary>
	/// Plays for its duration from its first frame in the scene.
	/// </summary>
	public class ParticleSystem : Component
	{
		public float duration;
		private float startTime;

		private void Start()
		{
			startTime = Time.time;
		}

		public bool isPlaying { get { return Time.time < startTime + duration; } }
	}

	public class Collider2D : Component
	{
	}

	/// <summary>
	/// Its box is worked out as the game's Aabb does it: position plus center, mirrored when the root
	/// faces left, size not scaled.
	/// </summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size;

		internal Vector2 Middle
		{
			get
			{
				Vector2 position = transform.position;
				return position + (transform.root.localScale.x < 0 ? new Vector2(-center.x, center.y) : center);
			}
		}

		internal float Bottom { get { return Middle.y - size.y / 2; } }

		internal bool Overlaps(BoxCollider2D other)
		{
			Vector2 distance = Middle - other.Middle;
			return Math.Abs(distance.x) * 2 < size.x + other.size.x && Math.Abs(distance.y) * 2 < size.y + other.size.y;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		private Vector2 force;

		/// <summary>
		/// The force waits for the next physics pass.
		/// </summary>
		public void AddForce(Vector2 force)
		{
			this.force += force;
		}

		/// <summary>
		/// Takes the waiting force (mass 1 over a 0.02 s physics step), falls and moves; landing on
		/// the ground from above sets it down on top and stops it.
		/// </summary>
		internal void Move(float deltaTime, List<BoxCollider2D> ground)
		{
			velocity += force * 0.02f;
			force = Vector2.zero;
			velocity.y -= 9.81f * deltaTime;
			BoxCollider2D box = GetComponent<BoxCollider2D>();
			Vector3 move = velocity * deltaTime;
			transform.position += move;
			if (box == null)
				return;
			float bottom = box.Bottom - move.y;
			foreach (BoxCollider2D floor in ground)
			{
				float top = floor.Bottom + floor.size.y;
				if (box.Overlaps(floor) && bottom >= top - 0.001f && !Physics2D.Ignored(gameObject.layer, floor.gameObject.layer))
				{
					transform.position += new Vector3(0, top - box.Bottom, 0);
					velocity = Vector2.zero;
				}
			}
		}
	}

	public static class Physics2D
	{
		internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore)
				ignored.Add(Pair(layer1, layer2));
			else
				ignored.Remove(Pair(layer1, layer2));
		}

		internal static bool Ignored(int layer1, int layer2)
		{
			return ignored.Contains(Pair(layer1, layer2));
		}

		private static (int, int) Pair(int layer1, int layer2)
		{
			return (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
		}

		/// <summary>
		/// The nearest box on a layer in the mask that the segment crosses.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (BoxCollider2D box in Engine.components.OfType<BoxCollider2D>())
			{
				if (box.destroyed || (layerMask & 1 << box.gameObject.layer) == 0)
					continue;
				Vector2 low = box.Middle - box.size * 0.5f;
				Vector2 high = box.Middle + box.size * 0.5f;
				float near = 0;
				float far = distance;
				if (Slab(origin.x, direction.x, low.x, high.x, ref near, ref far) && Slab(origin.y, direction.y, low.y, high.y, ref near, ref far) && near < nearest)
				{
					nearest = near;
					hit.collider = box;
				}
			}
			return hit;
		}

		/// <summary>
		/// Narrows the part of the segment that lies between low and high on one axis.
		/// </summary>
		private static bool Slab(float origin, float direction, float low, float high, ref float near, ref float far)
		{
			if (direction == 0)
				return origin >= low && origin <= high;
			float a = (low - origin) / direction;
			float b = (high - origin) / direction;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}

		/// <summary>
		/// Moves every body in the scene; the ground is every box whose root has no rigid body.
		/// </summary>
		internal static void Simulate(float deltaTime)
		{
			List<BoxCollider2D> ground = Engine.components.OfType<BoxCollider2D>().Where(box => !box.destroyed && box.transform.root.GetComponent<Rigidbody2D>() == null).ToList();
			foreach (Rigidbody2D body in Engine.components.OfType<Rigidbody2D>().Where(body => !body.destroyed).ToList())
				body.Move(deltaTime, ground);
		}
	}
}
