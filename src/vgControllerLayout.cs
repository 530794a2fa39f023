/*
 * Writes each key mapping into localization data under "Key Bindings", using its list index as the
 * entry id.
 */
using System.Collections.Generic;
using UnityEngine;

public class vgControllerLayout : ScriptableObject
{
	public List<vgKeyCodeToVirtualKey> mapping;

	public void OnLocalizeDump(vgLocalizedData locData)
	{
		for (int i = 0; i < mapping.Count; i++)
		{
			locData.InsertEntry("Key Bindings", mapping[i].virtualKey, mapping[i].friendlyName, (uint)i);
		}
	}
}
