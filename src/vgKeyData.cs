/*
 * Defines the abstract per-key input state that subclasses fill in (press, release, hold and axis
 * values), plus the serializable record that maps a key code or axis name to a virtual key. The
 * base class adds repeat timing, hold detection against the player controller's last confirm time,
 * and axis threshold crossings built on the abstract current and previous axis values.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class vgKeyData
{
	public float lastRepeatTime;
	public List<string> names = new List<string>();
	public List<string> virtualKeyNames = new List<string>();

	public abstract void Update();

	public abstract bool Released();
	public abstract bool Pressed();
	
	public virtual bool ShouldRepeat(float frequency)
	{
		// Returns true at most once per frequency seconds of real time and restarts the interval
		// when it does; with lastRepeatTime at 0, the first true comes once realtimeSinceStartup
		// exceeds frequency.
		if (Time.realtimeSinceStartup - lastRepeatTime > frequency)
		{
			lastRepeatTime = Time.realtimeSinceStartup;
			return true;
		}
		return false;
	}

	public virtual bool IsHeld()
	{
		// Can't have a vgPlayerController yet in bootstrap.
		if (vgPlayerController.Instance == null)
			return false;
		// Held means pressed now and more than holdConfirmDuration seconds past the controller's
		// lastConfirmTime.
		return Pressed() && Time.realtimeSinceStartup - vgPlayerController.Instance.lastConfirmTime > vgPlayerController.Instance.holdConfirmDuration;
	}

	public abstract bool ShouldHold( float duration );
	
	public enum ThresholdResult
	{
		CrossedBelow = -1,
		DidNotCross = 0,
		CrossedAbove = 1
	}
	
	public virtual ThresholdResult CheckThreshold( float threshold )
	{
		// Reports a crossing only on the frame it happens: with threshold 0.5, previous 0.3 and
		// current 0.6 give CrossedAbove, previous -0.3 and current -0.6 give CrossedBelow, and
		// staying at 0.6 gives DidNotCross.
		if (GetPreviousAxisValue() < threshold &&
			GetAxisValue() >= threshold)
			return ThresholdResult.CrossedAbove;
		if (GetPreviousAxisValue() > -threshold &&
			GetAxisValue() <= -threshold)
			return ThresholdResult.CrossedBelow;
		return ThresholdResult.DidNotCross;
	}
	
	public virtual bool CrossedAxisThreshold( float threshold )
	{
		return CheckThreshold( threshold ) != ThresholdResult.DidNotCross;
	}

	public abstract float GetAxisValue();

	public abstract float GetPreviousAxisValue();

	public void AddKey( string keyCode )
	{
		names.Add( keyCode );
	}

	public void AddVirtualKey( string virtualKeyCode )
	{
		virtualKeyNames.Add( virtualKeyCode );
	}

	public virtual vgKeyCodeToVirtualKey.KeyType GetKeyType()
	{
		return vgKeyCodeToVirtualKey.KeyType.Button;
	}
}


[System.Serializable]
public class vgKeyCodeToVirtualKey
{
	public enum KeyType
	{
		Button,
		Axis
	}

	[Tooltip( "Name of virtual key" )]
	public string virtualKey;

	[Tooltip( "Is this a key code or an axis name" )]
	public KeyType keyType;

	[Tooltip( "Key code or axis name" )]
	public string keyCode;

	[Tooltip( "When treated as a button, use this deadzone on axis input." )]
	public float buttonDeadzone;

	[Tooltip( "Friendly name to display to users" )]
	public string friendlyName;

	[Tooltip( "Virtual Key Aliases to use for cross platform prompts" )]
	public List<string> aliases = new List<string>();

	[Tooltip( "Allow this bind to be remapped" )]
	public bool remappable = false;

	[Tooltip( "Name of virtual key formatted for user display" )]
	public string virtualKeyDisplay;

	public bool MatchesVirtualKey(string virtualKeyName)
	{
		// Matches on the main virtual key or on any alias.
		bool match = (virtualKeyName == virtualKey);
		if (!match)
		{
			for (int i = 0; i < aliases.Count; ++i)
			{
				if (virtualKeyName == aliases[i])
					return true;
			}
		}

		return match;
	}

	public bool isControllerButton;
	public bool cachedIsControllerButton = false;

	public bool IsControllerButton()
	{
		// Reads only cachedIsControllerButton, which defaults to false.
		return cachedIsControllerButton;
	}

	/// <summary>
	/// Index 0 is empty, so index n + 1 holds the name of joystick button n, from 0 to 19.
	/// </summary>
	public static string[] controllerButtonNames = new string[]{"","joystick button 0", "joystick button 1", "joystick button 2", "joystick button 3",
	"joystick button 4", "joystick button 5", "joystick button 6", "joystick button 7", "joystick button 8", "joystick button 9", "joystick button 10", 
	"joystick button 11", "joystick button 12", "joystick button 13", "joystick button 14", "joystick button 15", "joystick button 16", "joystick button 17", 
	"joystick button 18", "joystick button 19"};
}
