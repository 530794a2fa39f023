/*
 * Checks that labels with bracketed key tokens show the bound key for the current device and
 * language, that a label flagged to detect change remaps text set later, that a dump of localized
 * data holds binding names and menu strings, and that missing keys, tokens and icons fall back.
 * Each test resets the engine loop and runs frames of 0.02 seconds so the scene updates.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void LabelFollowsDeviceAndLanguage()
	{
		EngineLoop.Reset();
		var label = Scene.BuildLabel("Press [Confirm] to continue");
		EngineLoop.Frame(0.02f);
		Assert.Equal("Press return to continue", label.text.text);
		Assert.True(label.keyBackingImage.enabled);
		// Two frames run after the stick input, and the label is expected to move from the
		// keyboard name with its backing image to the controller glyph without the image.
		Input.SetAxis("RightStickX", 1f);
		EngineLoop.Frame(0.02f);
		EngineLoop.Frame(0.02f);
		Assert.Equal("Press (A) to continue", label.text.text);
		Assert.False(label.keyBackingImage.enabled);
		// Changing the language is expected to update the label at once, with no frame run.
		vgLocalizationManager.Instance.SetLanguage("French");
		Assert.Equal("Appuyez sur (A) pour continuer", label.text.text);
	}

	[Fact]
	public void LabelThatDetectsChangeRemapsTextTheGameSets()
	{
		EngineLoop.Reset();
		var label = Scene.BuildLabel("Press [Confirm] to continue", true);
		EngineLoop.Frame(0.02f);
		// Built with the second argument true, the label is expected to keep text the game sets as
		// baseString and show its remapped form after the next frame.
		label.text.text = "Hold [Cancel] to skip";
		EngineLoop.Frame(0.02f);
		Assert.Equal("Hold escape to skip", label.text.text);
		Assert.Equal("Hold [Cancel] to skip", label.baseString);
		Assert.Equal("Hold escape to skip", label.remappedString);
	}

	[Fact]
	public void DumpHoldsBindingsAndMenuTexts()
	{
		EngineLoop.Reset();
		Scene.BuildDumpScene();
		string path = Path.Combine(Application.persistentDataPath, "dump.json");
		vgLocalizedData.Dump(path);
		var data = vgLocalizedData.FromJson(File.ReadAllText(path));
		Assert.Equal("Look Left/Right", data.GetText("Key Bindings", "LookHorizontalStick"));
		Assert.Equal("Cancel", data.GetText("Key Bindings", "Cancel"));
		Assert.Equal("*%s*", data.GetText("vgSaveLoadMenuController", "pauseScreen-ClockTime-Value"));
		Assert.Equal("", data.GetText("vgSaveLoadMenuController", "pauseScreen-MissionName-Value"));
		Assert.Equal("Delete this file?", data.GetText("vgSaveLoadMenuController", "deleteConfirmString"));
	}

	[Fact]
	public void MissingKeysTokensAndIconsFallBack()
	{
		EngineLoop.Reset();
		Scene.BuildInput();
		EngineLoop.Frame(0.02f);
		Assert.Equal("no such key", vgLocalizationManager.Instance.Load("ui", "no such key"));
		// An unbound token such as Jump is expected to stay as written while Back maps to escape,
		// and an unknown icon name to give an empty string.
		Assert.Equal("[Jump] escape", vgInputStringRemapper.ConvertStringWithInputRemap("[Jump] [Back]"));
		Assert.Equal("", vgInputManager.GameInputManager.iconMap.GetIconName("joystick button 9"));
	}
}
