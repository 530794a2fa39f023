/*
 * xUnit tests drive a resolution menu and safe-zone objects through a simulated engine loop. They
 * check screen size, popup visibility and settings after each selection, confirmation,
 * cancellation or expired countdown. Each test resets the loop before building its scene.
 */
using UnityEngine;
using Xunit;

public class VideoTests
{
	static vgResolutionListController Menu(params int[] sizes)
	{
		var list = Scene.BuildResolutionMenu(sizes);
		// One short frame runs before the list is returned, so every test starts after a frame has
		// passed.
		EngineLoop.Frame(0.02f);
		return list;
	}

	[Fact]
	public void ChosenResolutionKeptOnOkAndRevertedWhenCountdownRunsOut()
	{
		EngineLoop.Reset();
		// Sizes are width-height pairs, so buttons 0 to 2 are 1920x1080, 2560x1080 and 1280x720.
		var list = Menu(1920, 1080, 2560, 1080, 1280, 720);
		list.resolutionButtons[1].OnSelected();
		list.OnPopUpOk();
		list.resolutionButtons[2].OnSelected();
		Assert.Equal(1280, Screen.width);
		Assert.Equal(1, list.popUp.alpha);
		// Nineteen 0.25s frames make 4.75s: the timer already shows "0s" but the new size holds
		// until the twentieth frame restores 2560x1080.
		for (int i = 0; i < 19; i++)
			EngineLoop.Frame(0.25f);
		Assert.Equal("0s", list.timerDisplay.text);
		Assert.Equal(1280, Screen.width);
		EngineLoop.Frame(0.25f);
		Assert.Equal(2560, Screen.width);
		Assert.Equal(1080, Screen.height);
		Assert.Equal(0, list.popUp.alpha);
	}

	[Fact]
	public void CancelAfterFullscreenToggleBringsBackStartingScreen()
	{
		EngineLoop.Reset();
		var list = Menu(1920, 1080, 1280, 720);
		list.ChangeFullscreen(false);
		Assert.False(Screen.fullScreen);
		Assert.Equal(list.defaultPopUpButton.gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
		list.OnPopUpCancel();
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
	}

	[Fact]
	public void ButtonsShowReducedAspectRatioAndNativeMarker()
	{
		EngineLoop.Reset();
		var b = Menu(2560, 1080, 1920, 1080).resolutionButtons;
		// 2560x1080 divided by their common divisor 40 gives 64:27; 1920x1080 divided by 120 gives
		// 16:9.
		Assert.Equal(new[] { "64", "27", "True" }, new[] { b[0].aspectWidthDisplay.text, b[0].aspectHeightDisplay.text, b[0].nativeIndicator.activeSelf.ToString() });
		Assert.Equal(new[] { "16", "9", "False" }, new[] { b[1].aspectWidthDisplay.text, b[1].aspectHeightDisplay.text, b[1].nativeIndicator.activeSelf.ToString() });
	}

	[Fact]
	public void SavedVideoSettingsOutliveARestart()
	{
		EngineLoop.Reset();
		var list = Menu(1920, 1080, 1280, 720);
		list.resolutionButtons[1].OnSelected();
		list.OnPopUpOk();
		// The screen is changed outside the menu, then a new manager's cancel brings back the
		// saved 1280-wide fullscreen mode.
		Screen.SetResolution(800, 600, false);
		vgSettings.manager = new vgSettings();
		vgSettings.manager.OnCancel();
		Assert.Equal(1280, Screen.width);
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void SafeZonersFollowScaleUntilDestroyed()
	{
		EngineLoop.Reset();
		vgSettings.manager = new vgSettings();
		var a = Scene.BuildSafeZoner();
		var b = Scene.BuildSafeZoner();
		EngineLoop.Frame(0.02f);
		vgSettings.manager.safeZoneScale = 0.9f;
		Assert.Equal(0.9f, a.transform.localScale.y);
		Object.Destroy(b.gameObject);
		vgSettings.manager.safeZoneScale = 0.95f;
		Assert.Equal(0.95f, a.transform.localScale.x);
		// The destroyed zoner keeps the last scale it received, 0.9, while the live one follows to
		// 0.95.
		Assert.Equal(0.9f, b.SafeZoneScale);
	}
}
