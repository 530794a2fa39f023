/*
 * Maps axis or button ids to icon strings through a dictionary built once from the serialized All
 * entries; both lookups build it on first use, and an unknown id yields an empty string.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class vgButtonIconMap : ScriptableObject
{
	[System.Serializable]
	public class Entry
	{
		public string AxisOrButton;
		public string IconString;
	}

	public Entry[] All;
	[System.NonSerialized]
	public Dictionary<string, string> mAllDict;

	public void Init()
	{
		if (mAllDict != null)
			return;

		mAllDict = new Dictionary<string, string>();
		foreach (Entry entry in All)
		{
			// If two entries share an id, the later entry wins.
			mAllDict[entry.AxisOrButton] = entry.IconString;
		}
	}

	public bool HasIcon(string id)
	{
		Init();

		return mAllDict.ContainsKey(id);
	}

	public string GetIconName(string id)
	{
		Init();

		string iconName;
		if (mAllDict.TryGetValue(id, out iconName) == true)
			return iconName;

		return "";
	}
}
