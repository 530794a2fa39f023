// Stand-in of TMPro, PlayMaker, NGUI's UILabel, UnityEditor's EditorApplication and the Rewired namespace, from the game's callers.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : MonoBehaviour
	{
		public string text;

		public void SetText(string sourceText) => text = sourceText;
		public void SetText(string format, float arg0) => text = string.Format(CultureInfo.InvariantCulture, format, arg0);
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	public FsmVariables FsmVariables = new FsmVariables();
	public List<string> sentEvents = new List<string>();

	/// <summary>
	/// SendEvent only records the event name in sentEvents, unlike PlayMaker, which delivers the
	/// event to the state machine.
	/// </summary>
	public void SendEvent(string eventName) => sentEvents.Add(eventName);
}

namespace HutongGames.PlayMaker
{
	public class FsmVariables
	{
		public FsmGameObject[] GameObjectVariables = new FsmGameObject[0];

		public FsmGameObject GetFsmGameObject(string name) => GameObjectVariables.FirstOrDefault(v => v.Name == name);
	}

	public class FsmGameObject
	{
		public string Name;
		public GameObject Value;

		public FsmGameObject(string name) => Name = name;
	}
}

public class UILabel : MonoBehaviour
{
	public string text;
}

namespace UnityEditor
{
	public static class EditorApplication
	{
		public static string currentScene { get; set; }
	}
}

namespace Rewired
{
	internal static class ReInput { }
}
