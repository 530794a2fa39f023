/*
 * Passes a UI label's localized text through vgInputStringRemapper and shows the result, working
 * with whichever UILabel, legacy Text or TextMeshProUGUI sits on the same GameObject. GetText and
 * SetText are the only paths to that element. baseString holds the source text and remappedString
 * the last localized text seen on the label; Update compares them each frame and calls
 * ConvertLabel when they differ, and LanguageChanged reloads baseString before converting again.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class vgRemapInputInUILabel : vgMonoBehaviour
{
	public string baseString;
	public string remappedString;
	/// <summary>
	/// When true the label's own current text is the source and is watched for outside changes;
	/// when false baseString is the fixed source.
	/// </summary>
	public bool detectChange;

	public UILabel label;
	public UnityEngine.UI.Text text;
	public TextMeshProUGUI proText;
	[Tooltip("Image to show if we are a keyboard bind")]
	public Image keyBackingImage;

	/// <summary>
	/// The text element must be found before GetText runs below.
	/// </summary>
	public void Awake()
	{
		FindTextElement();
		RegisterForNotifications();

		if (detectChange == false && string.IsNullOrEmpty(baseString) == false)
			baseString = vgLocalizationManager.Instance.Load("ui", baseString);
		else
			baseString = vgLocalizationManager.Instance.Load("ui", detectChange ? GetText() : baseString);
	}

	public void OnEnable()
	{
		remappedString = vgLocalizationManager.Instance.Load("ui", detectChange ? GetText() : baseString);

		ConvertLabel();
	}

	public void OnDisable()
	{

	}

	public void OnDestroy()
	{
		UnregisterForNotifications();
	}

	public void Update()
	{
		if (detectChange)
		{
			string currentString = vgLocalizationManager.Instance.Load("ui", GetText());
			// When detectChange is on, the label is only rewritten when its localized text no
			// longer matches the last remapped value; that new text becomes the base string.
			if (currentString != remappedString)
			{
				baseString = currentString;
				ConvertLabel();
				// Storing the post-conversion text means the next frame compares against what
				// ConvertLabel wrote, so no reconversion happens until the text changes again.
				remappedString = vgLocalizationManager.Instance.Load("ui", GetText());
			}
		}
		else if (String.IsNullOrEmpty(baseString) == false)
		{
			// Tracks any non-empty text now on the label, then reconverts only if localizing
			// baseString no longer yields that text.
			string currentString = vgLocalizationManager.Instance.Load("ui", GetText());
			if (currentString != remappedString && string.IsNullOrEmpty(currentString) == false)
				remappedString = currentString;

			currentString = vgLocalizationManager.Instance.Load("ui", baseString);
			if (currentString != remappedString)
			{
				baseString = vgLocalizationManager.Instance.Load("ui", currentString);
				ConvertLabel();
			}
		}
	}

	/// <summary>
	/// Text is looked up only when no TextMeshProUGUI exists; UILabel is looked up either way.
	/// </summary>
	public void FindTextElement()
	{
		proText = GetComponent<TextMeshProUGUI>();
		if (proText == null)
			text = GetComponent<Text>();

		label = GetComponent<UILabel>();
	}

	/// <summary>
	/// Preference is UILabel, then Text, then TextMeshProUGUI; with none it logs and returns an
	/// empty string.
	/// </summary>
	public string GetText()
	{
		if (label != null)
			return label.text;

		if (text != null)
			return text.text;

		if (proText != null)
			return proText.text;

		Debug.LogError("GetText: No label or text element", gameObject);
		return "";
	}

	public void SetText(string newText)
	{
		if (label != null)
			label.text = newText;
		else if (text != null)
		{
			text.text = newText;
		}
		else if (proText != null)
		{
			proText.SetText(newText);
		}
		else
		{
			Debug.LogError("SetText: No label or text element", gameObject);
		}
	}

	public void LanguageChanged()
	{
		if (detectChange == false && string.IsNullOrEmpty(baseString) == false)
		{
			baseString = vgLocalizationManager.Instance.Load("ui", baseString);
		}
		else
			baseString = vgLocalizationManager.Instance.Load("ui", detectChange ? GetText() : baseString);

		ConvertLabel();
	}

	/// <summary>
	/// keyBackingImage must be assigned; it shows only for keyboard input and only when the
	/// remapped text has visible characters.
	/// </summary>
	public void ConvertLabel()
	{
		string remapped = vgInputStringRemapper.ConvertStringWithInputRemap(baseString);

		//If keyboard, show the key backing image
		if (vgPlayerInput.Instance.currentInputDevice != InputDevice.Keyboard)
			keyBackingImage.enabled = false;
		else
		{
			keyBackingImage.enabled = !string.IsNullOrWhiteSpace(remapped);
		}

		SetText(remapped);
	}
}
