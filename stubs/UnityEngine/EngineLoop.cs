// Stand-in of the Unity engine, from the game's callers: frames and coroutines. EngineLoop is the stand-in's host API, not engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			// Advances by the given deltaTime, unlike Unity, where realtimeSinceStartup follows
			// the real clock.
			Time.realtimeSinceStartup += deltaTime;
			Behaviour[] behaviours = objects.ToArray().SelectMany(g => g.components).OfType<Behaviour>().ToArray();
			foreach (Behaviour b in behaviours)
				if (Runs(b) == true && b.started == false)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (Behaviour b in behaviours)
				if (Runs(b) == true && b.started == true)
					Call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				c.Step();
			coroutines.RemoveAll(c => c.done == true);
		}

		static bool Runs(Behaviour b) => b != null && b.enabled == true && b.gameObject.activeInHierarchy == true;

		public static void Reset()
		{
			GameObject[] roots = objects.Where(g => g.transform.parent == null).ToArray();
			foreach (GameObject g in roots)
				g.SetActive(false);
			foreach (GameObject g in roots)
				Object.DestroyImmediate(g);
			objects.Clear();
			coroutines.Clear();
			Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0;
			PlayerPrefs.DeleteAll();
			Input.Clear();
			Screen.Reset();
			EventSystems.EventSystem.current = null;
			Application.Reset();
		}

		internal static bool Call(Component target, string name)
		{
			Type type = target.GetType();
			if (methods.TryGetValue((type, name), out MethodInfo method) == false)
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
				methods[(type, name)] = method;
			}
			if (method == null)
				return false;
			try
			{
				method.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void StopCoroutines(Behaviour owner)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner)
					c.done = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal bool done;

		internal void Step()
		{
			if (done == true || (wait is WWW www && www.isDone == false) || (wait is Coroutine c && c.done == false))
				return;
			try
			{
				done = routine.MoveNext() == false;
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogException(e);
			}
			wait = done ? null : routine.Current;
			if (wait is IEnumerator nested)
				wait = owner.StartCoroutine(nested);
		}
	}

	/// <summary>
	/// An empty marker here: Step treats it like any other yielded value and resumes on the next
	/// Frame call, unlike Unity, which resumes at the end of the current frame.
	/// </summary>
	public sealed class WaitForEndOfFrame { }
}
