/*
 * Holds localized texts grouped by category and key, and reads and writes them as JSON with
 * Newtonsoft. Dump builds a fresh table: it first lets the input layout and each active
 * vgMonoBehaviour add entries. It then adds each behaviour's LocalizedTexts and marked fields
 * under the behaviour's type name, and writes the result to a file.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;

public class vgLocalizedData
{
	public class Entry
	{
		public string text;
		public uint id;
	}

	public Dictionary<string, Dictionary<string, Entry>> categories = new Dictionary<string, Dictionary<string, Entry>>();

	public void InsertEntry(string category, string key, string text, uint id)
	{
		if (categories.ContainsKey(category) == false)
			categories[category] = new Dictionary<string, Entry>();

		// An existing key in the category is replaced, so the last insert wins.
		categories[category][key] = new Entry() { text = text, id = id };
	}

	public string GetText(string category, string key)
	{
		Dictionary<string, Entry> entries;
		Entry entry;
		if (categories.TryGetValue(category, out entries) == true && entries.TryGetValue(key, out entry) == true)
			return entry.text;

		return null;
	}

	public static vgLocalizedData FromJson(string json)
	{
		return JsonConvert.DeserializeObject<vgLocalizedData>(json);
	}

	public void Write(string path)
	{
		File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
	}

	public static vgLocalizedData Dump(string path)
	{
		vgLocalizedData locData = new vgLocalizedData();
		vgInputManager.GameInputManager.layout.OnLocalizeDump(locData);

		uint id = 0;
		foreach (vgMonoBehaviour behaviour in Object.FindObjectsOfType<vgMonoBehaviour>())
		{
			behaviour.OnLocalizeDump(locData);
			// Behaviours of the same type share a category, so a later one overwrites earlier keys
			// while the ids keep counting.
			string category = behaviour.GetType().Name;
			// A list is joined into one text, as ["Yes", "No"] into "Yes, No".
			foreach (KeyValuePair<string, List<string>> pair in behaviour.LocalizedTexts)
				locData.InsertEntry(category, pair.Key, string.Join(", ", pair.Value), id++);

			foreach (FieldInfo field in behaviour.GetType().GetFields())
			{
				if (field.IsDefined(typeof(vgLocalizedStringAttribute)) == true)
					locData.InsertEntry(category, field.Name, (string)field.GetValue(behaviour), id++);
			}
		}

		locData.Write(path);
		return locData;
	}
}
