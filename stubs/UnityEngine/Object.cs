// Stand-in of the Unity engine (UnityEngine), from the game's callers: objects, components, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool Alive(Object o) => (object)o != null && o.destroyed == false;
		public static bool operator ==(Object a, Object b) => (object)a == b || (Alive(a) == false && Alive(b) == false);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && Alive(this) == false;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Destroys at once, unlike Unity, which waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj) => DestroyImmediate(obj);

		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject go && go != null)
			{
				foreach (Component c in go.components.ToArray())
					if (c is Transform == false)
						Kill(c);
				foreach (Transform child in go.transform.children.ToArray())
					DestroyImmediate(child.gameObject);
				go.transform.SetParent(null);
				EngineLoop.objects.Remove(go);
				go.transform.destroyed = go.destroyed = true;
			}
			else if (obj is Component c && c != null && c is Transform == false)
				Kill(c);
		}

		static void Kill(Component c)
		{
			if (c is Behaviour b)
			{
				if (b.enabled == true && b.gameObject.activeInHierarchy == true)
					EngineLoop.Call(b, "OnDisable");
				EngineLoop.StopCoroutines(b);
			}
			if (c.awake == true)
				EngineLoop.Call(c, "OnDestroy");
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		/// <summary>
		/// Unlike Unity, the clone keeps the original's name without "(Clone)" and every field is
		/// copied, including non-serialized ones. Only List fields are duplicated, so arrays and
		/// other objects stay shared with the original.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(original as GameObject ?? (original as Component).gameObject, map);
			foreach (var pair in map)
				if (pair.Key is Component c)
					CopyFields(c, (Component)pair.Value, map);
			copy.transform.parentTransform = null;
			WakeTree(copy);
			return (T)map[original];
		}

		static GameObject Copy(GameObject g, Dictionary<object, object> map)
		{
			var copy = new GameObject(g.name, false) { tag = g.tag, active = g.active };
			map[g] = copy;
			foreach (Component c in g.components)
				copy.components.Add((Component)(map[c] = Activator.CreateInstance(c.GetType())));
			copy.transform = (Transform)map[g.transform];
			foreach (Transform child in g.transform.children)
				Copy(child.gameObject, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			to.awake = to.started = false;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value != null && map.TryGetValue(value, out object mapped))
				return mapped;
			Type type = value?.GetType();
			if (type == null || type.IsGenericType == false || type.GetGenericTypeDefinition() != typeof(List<>))
				return value;
			var list = (IList)Activator.CreateInstance(type);
			foreach (object item in (IList)value)
				list.Add(Remap(item, map));
			return list;
		}

		static void WakeTree(GameObject g)
		{
			EngineLoop.objects.Add(g);
			foreach (Component c in g.components.ToArray())
				GameObject.Wake(c);
			foreach (Transform child in g.transform.children.ToArray())
				WakeTree(child.gameObject);
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";

		public Transform transform { get; internal set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active == true && (transform.parent == null || transform.parent.gameObject.activeInHierarchy == true);

		internal GameObject(string name, bool registered) => this.name = name;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			EngineLoop.objects.Add(this);
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			foreach (Type t in components)
				if (t != typeof(RectTransform))
					AddComponent(t);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			// Only the first type of each RequireComponent is added, unlike Unity, which adds all
			// its types.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Wake(c);
			return c;
		}

		internal static void Wake(Component c)
		{
			if (c.gameObject.activeInHierarchy == false)
				return;
			c.awake = true;
			EngineLoop.Call(c, "Awake");
			if (c is Behaviour b && b != null && b.enabled == true)
				EngineLoop.Call(b, "OnEnable");
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public void SetActive(bool value)
		{
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy)
				Activate(this, value);
		}

		internal static void Activate(GameObject g, bool on)
		{
			foreach (Component c in g.components.ToArray())
				if (on == true && c.awake == false)
					Wake(c);
				else if (c is Behaviour b && b.enabled == true && b != null)
				{
					EngineLoop.Call(b, on ? "OnEnable" : "OnDisable");
					if (on == false)
						EngineLoop.StopCoroutines(b);
				}
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.active == true)
					Activate(child.gameObject, on);
		}

		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			// Only parameterless methods are found, unlike Unity, which also calls a receiver
			// taking one argument.
			foreach (Component c in components.ToArray())
				received |= EngineLoop.Call(c, methodName);
			if (received == false && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Matches the name only, unlike Unity, which also accepts a slash-separated path.
		/// </summary>
		public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy == true);
	}

	public class Component : Object
	{
		internal bool awake;
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, options);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				bool changed = isEnabled != value;
				isEnabled = value;
				if (changed == true && gameObject.activeInHierarchy == true)
					EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			EngineLoop.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent(value); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>
		/// Position is a plain field, so reparenting never moves it and worldPositionStays is
		/// ignored, unlike Unity, where position follows the parent.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			bool before = gameObject.activeInHierarchy;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			if (before != gameObject.activeInHierarchy)
				GameObject.Activate(gameObject, before == false);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		/// <summary>
		/// Only constructs the object, unlike Unity, which also calls its Awake and OnEnable.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Collider : Component { }
	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
