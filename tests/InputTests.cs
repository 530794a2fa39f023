using UnityEngine;
using Xunit;

public class InputTests
{
	/// <summary>
	/// Runs n frames of 0.02 seconds each; an n of zero or less runs none.
	/// </summary>
	static void Frames(int n)
	{
		while (n-- > 0)
			EngineLoop.Frame(0.02f);
	}

	/// <summary>
	/// One frame runs after building, so each test starts from a scene that has already been
	/// through a frame.
	/// </summary>
	static vgInputHandler Build()
	{
		var h = Scene.BuildInput().GetComponent<vgInputHandler>();
		Frames(1);
		return h;
	}

	[Fact]
	public void SticksGiveCameraAndMoveAxes()
	{
		EngineLoop.Reset();
		var h = Build();
		// Right stick Y is expected to feed the horizontal camera input and X the vertical one,
		// while left stick Y feeds the Horizontal move axis and Vertical stays 0.
		Input.SetAxis("RightStickY", 0.5f);
		Input.SetAxis("RightStickX", 0.8f);
		Input.SetAxis("LeftStickY", 0.6f);
		Frames(1);
		Assert.Equal(InputDevice.ControllerWarrior, vgPlayerInput.Instance.currentInputDevice);
		Assert.Equal(0.5f, h.cameraHorizontalInput, 3);
		Assert.Equal(0.8f, h.cameraVerticalInput, 3);
		Assert.Equal(0.6f, h.axes["Horizontal"], 3);
		Assert.Equal(0f, h.axes["Vertical"]);
	}

	[Fact]
	public void HeldKeyRepeatsHoldsAndCrossesOnce()
	{
		EngineLoop.Reset();
		var input = Build().GetComponent<vgInputManager>();
		var ok = input.keys["Confirm"];
		Input.SetKey("joystick button 0", true);
		int repeats = 0;
		// Fifty frames of 0.02 seconds make one second of holding; with a 0.25-second repeat
		// interval the test expects 3 repeats counted while the key is pressed.
		for (int i = 0; i < 50; i++, Frames(1))
			repeats += ok.Pressed() && ok.ShouldRepeat(0.25f) ? 1 : 0;
		Assert.Equal(3, repeats);
		// After about one second held, a 0.5-second hold is expected to count and a 2-second hold
		// not to.
		Assert.True(ok.ShouldHold(0.5f));
		Assert.False(ok.ShouldHold(2f));
		Input.SetKey("joystick button 0", false);
		// Fire reads a trigger axis: going to -0.8 is expected to report CrossedBelow for a 0.5
		// threshold on the first frame, then no new crossing on the next frame while Fire still
		// counts as pressed.
		Input.SetAxis("RightTrigger", -0.8f);
		Frames(1);
		var fire = input.keys["Fire"];
		Assert.True(ok.Released());
		Assert.Equal(vgKeyData.ThresholdResult.CrossedBelow, fire.CheckThreshold(0.5f));
		Frames(1);
		Assert.False(fire.CrossedAxisThreshold(0.5f));
		Assert.True(fire.Pressed());
	}

	[Fact]
	public void BindingsMatchAliasesAndUnboundKeyReadsZero()
	{
		EngineLoop.Reset();
		var input = Build().GetComponent<vgInputManager>();
		var cancel = input.keys["Cancel"].bindings;
		// The first Cancel binding is expected to answer to the virtual key Back and not be a
		// controller button, the second to be one; Jump has no binding here and its axis reads 0.
		Assert.True(cancel[0].MatchesVirtualKey("Back"));
		Assert.False(cancel[0].IsControllerButton());
		Assert.True(cancel[1].IsControllerButton());
		Assert.Equal(0f, input.GetAxis("Jump"));
	}

	[Fact]
	public void PeggedStickLookIsInvertedAndAcceleratedCinematicKeyboardKeepsAxes()
	{
		EngineLoop.Reset();
		// Inversion comes from a player pref set before the handler is built: a pegged stick at 1
		// gives -1 on the first frame and is expected to reach -2 after 100 more frames.
		PlayerPrefs.SetInt(vgStatic.invertLookYPlayerPrefKey, 1);
		var h = Build();
		Input.SetAxis("RightStickY", 1f);
		Frames(1);
		Assert.Equal(-1f, h.cameraHorizontalInput, 3);
		Frames(100);
		Assert.Equal(-2f, h.cameraHorizontalInput, 3);
		// In a cinematic with the keyboard as device, the stick value is expected to pass through
		// unscaled as 0.5 and the vertical camera input to be 0.
		h.mIsInCinematic = true;
		vgPlayerInput.Instance.currentInputDevice = InputDevice.Keyboard;
		Input.SetAxis("RightStickY", 0.5f);
		Frames(1);
		Assert.Equal(0.5f, h.cameraHorizontalInput, 3);
		Assert.Equal(0f, h.cameraVerticalInput, 3);
	}

	[Fact]
	public void StickSwitchesToControllerMouseBackAndIsSmoothed()
	{
		EngineLoop.Reset();
		var h = Build();
		// A right stick at 0.7 is expected to leave the device as keyboard while 0.8 switches it
		// to controller, so the switch point lies between them; mouse movement then switches it
		// back.
		Input.SetAxis("RightStickX", 0.7f);
		Frames(1);
		Assert.Equal(InputDevice.Keyboard, vgPlayerInput.Instance.currentInputDevice);
		Input.SetAxis("RightStickX", 0.8f);
		Frames(1);
		Assert.Equal(InputDevice.ControllerWarrior, vgPlayerInput.Instance.currentInputDevice);
		Input.SetAxis("RightStickX", 0f);
		Input.SetAxis("Mouse X", 1f);
		Frames(1);
		Assert.Equal(InputDevice.Keyboard, vgPlayerInput.Instance.currentInputDevice);
		Input.SetAxis("Mouse X", 0f);
		// Once the mouse stops, the filtered value is expected to fall by 0.1 per frame from 0.4
		// to 0.
		float[] expected = { 0.4f, 0.3f, 0.2f, 0.1f, 0f };
		foreach (float value in expected)
		{
			Assert.Equal(value, h.filteredHorizontalMouseInput, 3);
			Frames(1);
		}
	}

	[Fact]
	public void StickinessScalesStickOnlyNearATarget()
	{
		EngineLoop.Reset();
		var h = Build();
		Input.SetAxis("RightStickX", 0.8f);
		// Ten frames let the filtered stick settle at the raw 0.8 while there is no target.
		Frames(10);
		Assert.Equal(0.8f, h.filteredRoundStickInputHorizontal, 3);
		var target = new GameObject("Target").transform;
		target.position = new Vector3(0, 0, 10);
		// A target ten units ahead is expected to raise stickiness into 0.6 to 0.7 within 50
		// frames and push the filtered stick above 1.6, more than twice the raw 0.8.
		h.gameObject.AddComponent<vgPlayerTargeting>().bestTarget = target;
		Frames(50);
		Assert.InRange(h.currentStickiness, 0.6f, 0.7f);
		Assert.True(h.filteredRoundStickInputHorizontal > 1.6f);
	}
}
