/*
 * Builds one input object that holds the input manager, player input, look handler and player
 * controller, with fixed sensitivities and curves on the handler. It then runs two jobs that set
 * engine axes and keys, step frames of 0.02 s and print what the handler and keys report.
 * Components are added while the object is inactive, so their Awake calls run only after the
 * layout and icon map are assigned. InputJob drives mouse, look stick, a target and the move
 * stick. KeyRulesJob drives key repeat and hold, a trigger threshold and an axis read with no
 * binding.
 */
using UnityEngine;

public static partial class Scene
{
	public static vgInputManager BuildInput()
	{
		var go = new GameObject("Input");
		// Unity defers Awake for components added to an inactive object, so vgInputManager.Awake
		// runs at SetActive(true) below. By then layout is set, and Awake iterates layout.mapping.
		go.SetActive(false);
		var manager = go.AddComponent<vgInputManager>();
		manager.layout = Resources.Load<vgControllerLayout>("ControllerLayout");
		manager.iconMap = Resources.Load<vgButtonIconMap>("ButtonIconMap");
		go.AddComponent<vgPlayerInput>();
		var h = go.AddComponent<vgInputHandler>();
		// One AnimationCurve instance is shared by all three fields, so editing it through one
		// field changes the others. It passes through (0,0), (0.5,0.25) and (1,1).
		h.lookStickCurveVertical = h.lookStickCurveHorizontal = h.stickinessByDistance =
			new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.25f), new Keyframe(1, 1));
		// Both acceleration fields share one curve that rises from 1 at 0 to 2 at 1.
		h.stickCameraAccelerationScalarVertical = h.stickCameraAccelerationScalarHorizontal = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 2));
		h.enableMouseSmoothing = true;
		h.mouseFrameBufferSize = 4;
		h.verticalMouseSensitivity = h.horizontalMouseSensitivity = h.lookStickScalarVertical = h.lookStickScalarHorizontal = 1f;
		h.minMouseSensitivity = h.mouseSensitivityInterpolator = h.timeUntilCameraAcceleration = h.mouseThresholdForSwitch = 0.5f;
		h.maxMouseSensitivity = h.timeUntilMaxAcceleration = 1.5f;
		h.peggedLookStickThreshold = 0.9f;
		go.AddComponent<vgPlayerController>().holdConfirmDuration = 0.5f;
		go.SetActive(true);
		return manager;
	}
}

public static partial class Program
{
	static void InputFrames(int n)
	{
		// Steps n frames of 0.02 s each. An n of zero or less runs no frame.
		while (n-- > 0)
			EngineLoop.Frame(0.02f);
	}

	public static void InputJob()
	{
		EngineLoop.Reset();
		PlayerPrefs.SetInt(vgStatic.invertLookYPlayerPrefKey, 1);
		var h = Scene.BuildInput().GetComponent<vgInputHandler>();
		var s = "";
		// Five frames with mouse X at 1 in the first and 0 after. The increment appends the
		// filtered value after each frame's body, so the string holds five readings, one per
		// frame.
		for (int i = 0; i < 5; i++, s += $" {h.filteredHorizontalMouseInput:0.##}")
		{
			Input.SetAxis("Mouse X", i == 0 ? 1f : 0f);
			InputFrames(1);
		}
		Say($"mouse 1 then 0 ->{s}");
		Input.SetAxis("RightStickY", 0.5f);
		Input.SetAxis("RightStickX", 0.8f);
		InputFrames(1);
		Say($"look 0.8,0.5 -> {vgPlayerInput.Instance.currentInputDevice}, camera {h.cameraVerticalInput:0.##},{h.cameraHorizontalInput:0.##}, no target x {h.filteredRoundStickInputHorizontal:0.##}");
		Input.SetAxis("RightStickX", 0f);
		Input.SetAxis("RightStickY", 1f);
		// 100 frames of 0.02 s hold the stick fully up for 2 s, past the handler's
		// timeUntilMaxAcceleration of 1.5 s.
		InputFrames(100);
		Say($"look stick pegged 2s -> camera {h.cameraHorizontalInput:0.##} (accelerated, inverted)");
		Input.SetAxis("RightStickY", 0f);
		Input.SetAxis("RightStickX", 0.8f);
		// Adds targeting with a best target set, then runs 50 frames (1 s) with the stick at 0.8
		// to the side.
		h.gameObject.AddComponent<vgPlayerTargeting>().bestTarget = new GameObject("Target").transform;
		InputFrames(50);
		// Calls the vertical look directly with 0.5, outside the frame loop, and prints the camera
		// value it leaves.
		h.LookVerticalStick(0.5f);
		Say($"target near x {h.filteredRoundStickInputHorizontal:0.00}; inverted look 0.5 -> {h.cameraHorizontalInput}");
		Input.SetAxis("LeftStickY", 0.6f);
		InputFrames(1);
		Say($"move 0,0.6 -> Horizontal,Vertical {h.axes["Horizontal"]},{h.axes["Vertical"]}");
	}

	public static void KeyRulesJob()
	{
		EngineLoop.Reset();
		var input = Scene.BuildInput();
		InputFrames(1);
		var ok = input.keys["Confirm"];
		Input.SetKey("return", true);
		int repeats = 0, i = 0;
		for (; i < 50; i++, InputFrames(1))
			repeats += ok.Pressed() && ok.ShouldRepeat(0.25f) ? 1 : 0;
		Input.SetAxis("RightTrigger", 0.8f);
		InputFrames(1);
		// The trigger is read one frame after it reaches 0.8 and again one frame later. The
		// printed pair therefore compares the crossing frame with the frame after it.
		var crossed = input.keys["Fire"].CheckThreshold(0.5f);
		InputFrames(1);
		// GetAxis reports 0 for any virtual key that has no entry in keys.
		Say($"key held 1s -> {repeats} repeats/0.25s, held 0.5s {ok.ShouldHold(0.5f)}; trigger -> {crossed}, then {input.keys["Fire"].CheckThreshold(0.5f)}; unbound {input.GetAxis("X")}");
	}
}
