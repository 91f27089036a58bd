// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms, with
// only the members that the game, the other stand-ins and the host call. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of all that a scene holds. A destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			return Alive(a) ? (object)a == b : !Alive(b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		internal static bool Alive(Object obj)
		{
			return (object)obj != null && !obj.destroyed;
		}

		/// <summary>
		/// Carried out at the end of the frame; destroying a game object takes its children too.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t)
		{
			if (Alive(obj))
				Engine.destroys.Add((obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		public static Object[] FindSceneObjectsOfType(Type type)
		{
			return Engine.components.Where(c => Alive(c) && type.IsInstanceOfType(c)).ToArray();
		}

		/// <summary>
		/// Clones the whole hierarchy of a game object, or of a component's game object, into the
		/// scene at the position. References inside the hierarchy are pointed at their clones.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
			GameObject copy = Copy(original as GameObject ?? ((Component)original).gameObject, null, clones);
			copy.name += "(Clone)";
			foreach (Object clone in clones.Values)
			{
				for (Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.GetValue(clone) is Object target && clones.TryGetValue(target, out Object mapped))
							field.SetValue(clone, mapped);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return clones[original];
		}

		private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> clones)
		{
			GameObject copy = new GameObject(source.name);
			clones[source] = copy;
			clones[source.transform] = copy.transform;
			copy.layer = source.layer;
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component component in source.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.started = false;
				copy.Add(clone);
				clones[component] = clone;
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, clones);
			return copy;
		}
	}

	/// <summary>
	/// A named thing in the scene with a transform and components. A new one joins the scene as a root.
	/// </summary>
	public class GameObject : Object
	{
		public Transform transform;
		public int layer;
		internal List<Component> components = new List<Component>();
		internal bool inScene = true;
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Add(component);
			return component;
		}

		internal void Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (inScene)
				Engine.components.Add(component);
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// <summary>
		/// Calls the method of that name, of any visibility, on every script of the object.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo method = Engine.Method(script.GetType(), methodName);
				if (method != null)
				{
					method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
					received = true;
				}
			}
			if (!received)
				Engine.Print("error", "SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Its own object first, then the children, depth first.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				found = found ?? child.GetComponentInChildren<T>();
			return found;
		}
	}

	public class MonoBehaviour : Component
	{
	}

	/// <summary>
	/// Place in the hierarchy. The world position applies the parents' positions and scales; rotation
	/// is carried along, not applied.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		private Vector3 lossyScale
		{
			get
			{
				Vector3 scale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
					return localPosition;
				Vector3 scale = parentTransform.lossyScale;
				return parentTransform.position + new Vector3(scale.x * localPosition.x, scale.y * localPosition.y, scale.z * localPosition.z);
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 scale = parentTransform.lossyScale;
				Vector3 offset = value - parentTransform.position;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				Attach(value);
				position = world;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		internal void Attach(Transform to)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = to;
			if (to != null)
				to.children.Add(this);
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(child => child.gameObject.name == name);
		}
	}
}
