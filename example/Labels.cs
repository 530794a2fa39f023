/*
 * Builds a label whose base string holds a bracketed virtual-key token, and a save/load menu
 * pushed as the open canvas. LabelJob prints the label text and its backing image in four cases:
 * under keyboard input, after the look stick moves input off the keyboard, after a switch to
 * French, and, with detectChange on, after the game rewrites the text. IconMapJob asks the icon
 * map about a few key codes. LocalizationDumpJob writes the localization dump to a JSON file under
 * persistentDataPath and prints each category's entry count and its first keys.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
	public static vgRemapInputInUILabel BuildLabel(string key, bool detectChange = false)
	{
		vgLocalizationManager.Instance.SetLanguage("English");
		BuildInput();
		EngineLoop.Frame(0.02f);
		var go = new GameObject("Label");
		// Kept inactive while its fields are set, so the label's Awake runs only after baseString,
		// detectChange and the backing image are assigned.
		go.SetActive(false);
		go.AddComponent<Text>().text = key;
		var label = go.AddComponent<vgRemapInputInUILabel>();
		label.baseString = key;
		label.detectChange = detectChange;
		// The backing image sits on a child object named KeyBacking, not on the label itself.
		label.keyBackingImage = Child(go, "KeyBacking").AddComponent<Image>();
		go.SetActive(true);
		return label;
	}

	public static vgSaveLoadMenuController BuildDumpScene()
	{
		var menu = BuildSaveLoadMenu();
		menu.saveConfirmString = "Save over this file?";
		menu.deleteConfirmString = "Delete this file?";
		vgEventSystemHandler.Instance.PushUICanvas(menu.gameObject);
		EngineLoop.Frame(0.02f);
		return menu;
	}
}

public static partial class Program
{
	static string Shown(vgRemapInputInUILabel label) => $"\"{label.text.text}\", backing image {(label.keyBackingImage.enabled ? "on" : "off")}";

	public static void LabelJob()
	{
		EngineLoop.Reset();
		var label = Scene.BuildLabel("Press [Confirm] to continue");
		EngineLoop.Frame(0.02f);
		Say($"label, keyboard: {Shown(label)}");
		Input.SetAxis("RightStickX", 1f);
		// Holds the right stick at 1 and runs frames until the device is no longer Keyboard, or
		// until the default 10 s of RunUntil pass.
		RunUntil(() => vgPlayerInput.Instance.currentInputDevice != InputDevice.Keyboard);
		EngineLoop.Frame(0.02f);
		Say($"look stick moved, {vgPlayerInput.Instance.currentInputDevice}: {Shown(label)}");
		vgLocalizationManager.Instance.SetLanguage("French");
		Say($"language French: {Shown(label)}");
		EngineLoop.Reset();
		label = Scene.BuildLabel("Press [Confirm] to continue", true);
		EngineLoop.Frame(0.02f);
		// Overwrites the shown text directly, as game code would, then runs one more frame before
		// printing.
		label.text.text = "Hold [Cancel] to skip";
		EngineLoop.Frame(0.02f);
		Say($"label that detects change, game sets \"Hold [Cancel] to skip\": {Shown(label)}");
	}

	public static void IconMapJob()
	{
		EngineLoop.Reset();
		var map = Scene.BuildInput().iconMap;
		Say($"icons: joystick button 0 -> {map.GetIconName("joystick button 0")}, joystick button 1 -> {map.GetIconName("joystick button 1")}, return has one: {map.HasIcon("return")}, unknown -> \"{map.GetIconName("unknown")}\"");
	}

	public static void LocalizationDumpJob()
	{
		EngineLoop.Reset();
		Scene.BuildDumpScene();
		string path = Path.Combine(Application.persistentDataPath, "LocalizationDump.json");
		// The file just written is read back and parsed, so the printed counts come from the JSON
		// on disk. Take(3) lists at most three keys per category.
		vgLocalizedData.Dump(path);
		foreach (var category in vgLocalizedData.FromJson(File.ReadAllText(path)).categories)
			Say($"dump {category.Key}: {category.Value.Count} entries ({string.Join(", ", category.Value.Keys.Take(3))}, ...)");
	}
}
