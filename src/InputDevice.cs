/// <summary>
/// The input devices. vgInputStringRemapper treats every value except Keyboard as a controller.
/// </summary>
public enum InputDevice
{
	Keyboard,
	ControllerWarrior,
	ControllerMage
}
