/*
 * Tracks one virtual key across all its bindings. Each Update resolves the bindings to one axis
 * value and a down flag. Update must run once per frame before the queries, because Released and
 * GetPreviousAxisValue compare against the previous Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class vgInputKeyData : vgKeyData
{
	public List<vgKeyCodeToVirtualKey> bindings = new List<vgKeyCodeToVirtualKey>();
	private float axisValue, previousAxisValue, downSince;
	private bool down, wasDown;

	public override void Update()
	{
		previousAxisValue = axisValue;
		wasDown = down;
		axisValue = 0f;
		down = false;
		foreach (vgKeyCodeToVirtualKey binding in bindings)
		{
			if (binding.keyType == vgKeyCodeToVirtualKey.KeyType.Axis)
			{
				float value = Input.GetAxis( binding.keyCode );
				// The axis with the largest magnitude wins and keeps its sign: -0.7 followed by
				// 0.3 leaves -0.7.
				if (Mathf.Abs( value ) > Mathf.Abs( axisValue ))
					axisValue = value;
				if (Mathf.Abs( value ) > binding.buttonDeadzone)
					down = true;
			}
			else if (Input.GetKey( binding.keyCode ) == true)
			{
				// A held key forces 1 and replaces any axis value read before it, so -0.7 followed
				// by a held key gives 1.
				axisValue = 1f;
				down = true;
			}
		}
		// Stamped only on the frame the key goes down, in unscaled real time, so ShouldHold counts
		// from the press.
		if (down == true && wasDown == false)
			downSince = Time.realtimeSinceStartup;
	}

	public override bool Pressed()
	{
		return down;
	}

	public override bool Released()
	{
		// True for exactly one Update after the key goes up.
		return wasDown == true && down == false;
	}

	public override bool ShouldHold( float duration )
	{
		return down == true && Time.realtimeSinceStartup - downSince > duration;
	}

	public override float GetAxisValue()
	{
		return axisValue;
	}

	public override float GetPreviousAxisValue()
	{
		return previousAxisValue;
	}

	public override vgKeyCodeToVirtualKey.KeyType GetKeyType()
	{
		// Keys built by vgInputManager.Awake get a binding when they are created, so bindings[0]
		// exists for them.
		return bindings[0].keyType;
	}
}
