/// <summary>
/// Game-wide constants: player preference keys and blackboard names.
/// </summary>
public static class vgStatic
{
	public const string invertLookYPlayerPrefKey = "InvertLookY";
	public const string mouseSensitivityPlayerPrefKey = "MouseSensitivity";
	public const string enableMouseAccelPlayerPrefKey = "EnableMouseAcceleration";
	public const string gamepadSensitivityPlayerPrefKey = "GamepadSensitivity";

	public const string blackboardFragment = "static";
	public const string unsetFact = "unset";
}
