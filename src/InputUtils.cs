using UnityEngine;

public static class InputUtils
{
	public static float SquareInput( float other, float axis, float deadzone )
	{
		return Mathf.Abs( axis ) > deadzone ? axis : 0f;
	}

	// The outer deadzone is the rim of the stick that counts as full input.
	public static float RoundInput( float other, float axis, float innerDeadzone, float outerDeadzone )
	{
		float magnitude = new Vector3( other, axis, 0f ).magnitude;
		if (magnitude <= innerDeadzone)
			return 0f;
		return axis / magnitude * Mathf.Clamp01( (magnitude - innerDeadzone) / (1f - outerDeadzone - innerDeadzone) );
	}
}
