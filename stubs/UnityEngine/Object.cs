// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour,
// with Unity's rules for destroyed objects, activation, cloning and messages. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject clone = Runtime.Clone(source, null, new Dictionary<object, object>());
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Runtime.Activate(clone);
			return original is GameObject ? clone as T : clone.GetComponent(original.GetType()) as T;
		}
		public static void Destroy(Object o) { Runtime.destroyQueue.Add(o); }
		/// <summary>
		/// Unity honours DontDestroyOnLoad only for root objects, while this stub marks any object
		/// as kept, child or not.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { ((o as GameObject) ?? ((Component)o).gameObject).kept = true; }
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			return Runtime.objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept, awake;
		public Transform transform;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Runtime.objects.Add(this);
		}
		public GameObject() : this("New Game Object") { }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			active = value;
			if (value) Runtime.Activate(this);
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		internal Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			// Unity keeps the parent, children, rotation and scale when a RectTransform replaces
			// the Transform; here only the position is copied to the new transform.
			if (component is Transform t) { t.position = transform.position; components.Remove(transform); transform = t; }
			components.Add(component);
			if (awake && activeInHierarchy) Runtime.Awaken(component);
			return component;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) Runtime.Call(m, methodName, value);
		}

		/// <summary>
		/// Unity's GameObject.Find also takes a path with "/"; this only compares the whole name.
		/// </summary>
		public static GameObject Find(string name) { return Runtime.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Runtime.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		/// <summary>
		/// Unlike Unity, position is a plain world-space field: moving a parent does not move its
		/// children.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		/// <summary>
		/// Unity's Transform.Find also takes a path such as "a/b"; this matches only a direct child
		/// whose name equals the whole string.
		/// </summary>
		public Transform Find(string name) { return Runtime.objects.Select(g => g.transform).FirstOrDefault(t => t.parent == this && t.name == name); }
	}

	public class RectTransform : Transform { }

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				bool wasEnabled = isEnabled;
				isEnabled = value;
				if (value && !wasEnabled && gameObject.awake && gameObject.activeInHierarchy && this is MonoBehaviour m) Runtime.Call(m, "OnEnable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Runtime.Step(c);
			return c;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
