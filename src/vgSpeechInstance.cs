/*
 * A named speech text. ToDictionary and SetFieldsFromResults exchange only the "Text" field, and
 * Save stores this instance in vgSpeechLibrary under speechName, replacing any entry there.
 * GetAllSpeechInstances collects the speeches of active triggers and stamps each with its
 * trigger's GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class vgSpeechInstance
{
	public string speechName;
	public string Text;
	public GameObject gameObject;

	public Dictionary<string, string> ToDictionary()
	{
		return new Dictionary<string, string> { { "Text", Text } };
	}

	public void SetFieldsFromResults( Dictionary<string, string> results )
	{
		string text;
		if( results.TryGetValue("Text", out text) == true )
			Text = text;
	}

	public void Save()
	{
		vgSpeechLibrary.speeches[speechName] = this;
	}

	public static List<vgSpeechInstance> GetAllSpeechInstances( string scene )
	{
		var speeches = new List<vgSpeechInstance>();
		foreach( var trigger in Object.FindObjectsOfType<vgSpeechTrigger>() )
		{
			trigger.speech.gameObject = trigger.gameObject;
			speeches.Add( trigger.speech );
		}
		return speeches;
	}
}
