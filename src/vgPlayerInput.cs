/*
 * Each frame while input is enabled, reads look and move axes from the game input manager into the
 * vgInputHandler singleton. It also switches currentInputDevice to whichever device last moved
 * past its threshold. Mouse look goes through MouseAxis for sensitivity, optional acceleration and
 * a newest-first history buffer, while stick look is stored raw.
 */
using System.Collections.Generic;
using UnityEngine;

public class vgPlayerInput : vgMonoBehaviour
{
	public InputDevice currentInputDevice = InputDevice.Keyboard;

	public static vgPlayerInput Instance { get; set; }

	public void Awake()
	{
		Instance = this;
	}

	public void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void Update()
	{
		vgInputManager input = vgInputManager.GameInputManager;
		vgInputHandler handler = vgInputHandler.Instance;
		// Returning early leaves the handler's per-frame values from the last enabled frame.
		if (input.inputEnabled == false)
			return;

		float stickVertical = handler.verticalStickInputThisFrame = input.GetAxis( "LookVerticalStick" );
		float stickHorizontal = handler.horizontalStickInputThisFrame = input.GetAxis( "LookHorizontalStick" );
		float mouseVertical = input.GetAxis( "LookVerticalMouse" );
		float mouseHorizontal = input.GetAxis( "LookHorizontalMouse" );
		handler.verticalMouseInputThisFrame = MouseAxis( handler, handler.verticalMouseInput, mouseVertical, handler.verticalMouseSensitivity, handler.verticalMouseExponent );
		handler.horizontalMouseInputThisFrame = MouseAxis( handler, handler.horizontalMouseInput, mouseHorizontal, handler.horizontalMouseSensitivity, handler.horizontalMouseExponent );
		handler.VerticalStick( input.GetAxis( "MoveVerticalStick" ) );
		handler.HorizontalStick( input.GetAxis( "MoveHorizontalStick" ) );

		// Only look input decides the device. With stickThresholdForSwitch at 0.5, a look stick at
		// 0.6 switches to the controller, and only mouse look past mouseThresholdForSwitch
		// switches back.
		if (currentInputDevice == InputDevice.Keyboard)
		{
			if (Mathf.Max( Mathf.Abs( stickVertical ), Mathf.Abs( stickHorizontal ) ) > handler.stickThresholdForSwitch)
				currentInputDevice = InputDevice.ControllerWarrior;
		}
		else if (Mathf.Max( Mathf.Abs( mouseVertical ), Mathf.Abs( mouseHorizontal ) ) > handler.mouseThresholdForSwitch)
		{
			currentInputDevice = InputDevice.Keyboard;
		}
	}

	private float MouseAxis( vgInputHandler handler, LinkedList<float> buffer, float value, float sensitivity, float exponent )
	{
		value *= handler.mouseSensitivity * sensitivity;
		// Acceleration keeps the sign: 0.5 with exponent 2 becomes 0.25, and -0.5 becomes -0.25.
		if (handler.enableMouseAcceleration == true)
			value = Mathf.Pow( Mathf.Abs( value ), exponent ) * Mathf.Sign( value );
		buffer.AddFirst( value );
		while (buffer.Count > (handler.enableMouseSmoothing == true ? handler.mouseFrameBufferSize : 1))
			buffer.RemoveLast();
		return value;
	}
}
