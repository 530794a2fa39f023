/*
 * Builds a resolution menu from width/height pairs: a hidden button template with text fields, a
 * pop-up with a countdown text, a HUD and an event system. ResolutionJob prints the buttons made,
 * selects a mode and accepts it, then selects another and lets the countdown run out. Finally it
 * turns fullscreen off and cancels, printing screen size and fullscreen after each step.
 * SafeZoneJob builds two zoners and prints their scale after the safe-zone setting changes to 0.9.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scene
{
	static TextMeshProUGUI VText(GameObject parent)
	{
		var go = new GameObject("Text");
		go.transform.parent = parent.transform;
		return go.AddComponent<TextMeshProUGUI>();
	}

	public static vgResolutionListController BuildResolutionMenu(params int[] sizes)
	{
		// sizes holds width,height pairs, and integer division drops an odd trailing value. So
		// 1920,1080,2560,1080,1280,720 gives three modes.
		var modes = new Resolution[sizes.Length / 2];
		for (int i = 0; i < modes.Length; i++)
			modes[i] = new Resolution { width = sizes[2 * i], height = sizes[2 * i + 1] };
		Screen.resolutions = modes;
		// The screen starts in the first pair's size, fullscreen.
		Screen.SetResolution(sizes[0], sizes[1], true);
		vgSettings.manager = new vgSettings();
		new GameObject("Events", typeof(EventSystem));
		var hud = new GameObject("HUD", typeof(RectTransform)).AddComponent<vgHUDManager>();
		hud.root = (RectTransform)hud.transform;
		var t = new GameObject("Button");
		// The template stays inactive, and the list gets it as buttonTemplate.
		t.SetActive(false);
		var b = t.AddComponent<vgResolutionButton>();
		b.widthDisplay = VText(t);
		b.heightDisplay = VText(t);
		b.aspectWidthDisplay = VText(t);
		b.aspectHeightDisplay = VText(t);
		// The native marker is the fifth text's GameObject, so the print reads its activeSelf.
		b.nativeIndicator = VText(t).gameObject;
		var list = new GameObject("Menu").AddComponent<vgResolutionListController>();
		list.buttonTemplate = t;
		list.listParent = new GameObject("List");
		list.resolutionButtons = new();
		var popUp = new GameObject("PopUp", typeof(RectTransform));
		list.popUp = popUp.AddComponent<CanvasGroup>();
		list.defaultPopUpButton = new GameObject("Ok").AddComponent<Button>();
		list.timerDisplay = VText(popUp);
		// Input is built last, after the settings manager, HUD and menu exist.
		BuildInput();
		return list;
	}

	public static vgSafeZoner BuildSafeZoner() => new GameObject("Zone", typeof(RectTransform)).AddComponent<vgSafeZoner>();
}

public static partial class Program
{
	static string Res() => $"{Screen.width}x{Screen.height} full {Screen.fullScreen}";

	public static void ResolutionJob()
	{
		EngineLoop.Reset();
		var list = Scene.BuildResolutionMenu(1920, 1080, 2560, 1080, 1280, 720);
		EngineLoop.Frame(0.02f);
		foreach (var b in list.resolutionButtons)
			Say($"button {b.widthDisplay.text}x{b.heightDisplay.text} {b.aspectWidthDisplay.text}:{b.aspectHeightDisplay.text} native {b.nativeIndicator.activeSelf}");
		// Selects the second button, then runs one 0.5 s frame so the pop-up timer advances before
		// the print.
		list.resolutionButtons[1].OnSelected();
		EngineLoop.Frame(0.5f);
		Say($"choose 2560x1080: {Res()}, popup {list.popUp.alpha} {list.timerDisplay.text}");
		list.OnPopUpOk();
		Say($"OK: {Res()}, popup {list.popUp.alpha}");
		list.resolutionButtons[2].OnSelected();
		// Runs frames of 0.1 s until popUpTimeRemaining reaches zero or 10 s pass.
		RunUntil(() => list.popUpTimeRemaining <= 0, 10, 0.1f);
		Say($"choose 1280x720, countdown out: {Res()}");
		list.ChangeFullscreen(false);
		list.OnPopUpCancel();
		Say($"fullscreen off, Cancel: {Res()}");
	}

	public static void SafeZoneJob()
	{
		EngineLoop.Reset();
		vgSettings.manager = new vgSettings();
		var a = Scene.BuildSafeZoner();
		var b = Scene.BuildSafeZoner();
		EngineLoop.Frame(0.02f);
		// Changed after the first frame, when both zoners have already run once.
		vgSettings.manager.safeZoneScale = 0.9f;
		Say($"safe zone 0.9: {a.transform.localScale.x}, {b.transform.localScale.x}");
	}
}
