using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the game's behaviours: localizable texts for the dump, and the language-change
/// notifications of vgLocalizationManager.
/// </summary>
public class vgMonoBehaviour : MonoBehaviour
{
	public Dictionary<string, List<string>> LocalizedTexts = new Dictionary<string, List<string>>();

	public virtual void OnLocalizeDump(vgLocalizedData locData)
	{
	}

	public void RegisterForNotifications()
	{
		vgLocalizationManager.Instance.listeners.Add(this);
	}

	public void UnregisterForNotifications()
	{
		vgLocalizationManager.Instance.listeners.Remove(this);
	}
}
