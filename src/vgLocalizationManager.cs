/*
 * SetLanguage swaps the tables from the Resources text asset named for the language, then sends
 * each registered listener a LanguageChanged message. Load returns the key itself when the table
 * or key is missing, so untranslated text shows its key.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current language's tables (Resources/Localization/LANGUAGE), made on first use in English.
/// </summary>
public class vgLocalizationManager
{
	private static vgLocalizationManager instance;

	public static vgLocalizationManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new vgLocalizationManager();
				instance.SetLanguage("English");
			}
			return instance;
		}
	}

	public string language;
	public vgLocalizedData tables;
	public List<vgMonoBehaviour> listeners = new List<vgMonoBehaviour>();

	public string Load(string table, string key)
	{
		return tables.GetText(table, key) ?? key;
	}

	public void SetLanguage(string newLanguage)
	{
		language = newLanguage;
		tables = vgLocalizedData.FromJson(Resources.Load<TextAsset>("Localization/" + language).text);

		// Iterates a copy, so a listener that unregisters while handling the message doesn't break
		// the loop.
		foreach (vgMonoBehaviour listener in listeners.ToArray())
			listener.SendMessage("LanguageChanged", SendMessageOptions.DontRequireReceiver);
	}
}
