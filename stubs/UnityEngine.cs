// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts and the example call.
// Not the engine: the hierarchy is translation only, with no physics and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here; any other Object throws InvalidCastException,
			// whereas Unity also clones components.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			// Children are not copied and component fields are shallow copies, unlike Unity, which
			// clones the whole hierarchy.
			foreach (Component component in source.components)
				if (component != source.transform)
					copy.components.Add(component.CopyTo(copy));
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Destruction takes effect at once here, unlike Unity, which destroys the object after
			// the current update, so == null turns true immediately.
			obj.destroyed = true;
			if (!(obj is GameObject gameObject)) return;
			foreach (Component component in gameObject.components)
				component.destroyed = true;
			foreach (Transform child in gameObject.transform.children)
				Destroy(child.gameObject);
		}

		static bool Alive(Object obj) { return (object)obj != null && !obj.destroyed; }

		// Unity's comparison: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the coroutine to its end at once: every wait elapses at once.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext()) { }
			return new Coroutine();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
				if (component is T && !component.destroyed)
					return (T)component;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		// Calls that method on every script of this object, whatever its access.
		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A message that no script receives is ignored here, while Unity's default reports
				// an error.
				if (component is MonoBehaviour && method != null)
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		// Keeps the world position, as Unity does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (!(parentTransform is null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if (!(value is null)) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return new Quaternion { euler = eulerAngles }; }
			set { eulerAngles = value.euler; }
		}

		/// <summary>
		/// Local and world rotation are the same here, ignoring the parent's rotation, unlike
		/// Unity.
		/// </summary>
		public Quaternion localRotation
		{
			get { return rotation; }
			set { rotation = value; }
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			// relativeTo is ignored and angles are not wrapped, unlike Unity, whose eulerAngles
			// stay within 0 to 360.
			eulerAngles += axis * angle;
		}

		public Transform Find(string name)
		{
			// Only a direct child's exact name matches; Unity also follows slash-separated paths.
			foreach (Transform child in children)
				if (!child.gameObject.destroyed && child.gameObject.name == name)
					return child;
			return null;
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
		}
	}

	// Holds Euler angles only: rotations here are never composed.
	public struct Quaternion
	{
		internal Vector3 euler;
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		static int currentSeed;

		public static int seed
		{
			get { return currentSeed; }
			set { currentSeed = value; generator = new System.Random(value); }
		}

		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * (float)generator.NextDouble(); }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public class WaitForSeconds
	{
		public WaitForSeconds(float seconds) { }
	}

	public class Coroutine { }

	public enum Space { World, Self }
}
