/*
 * For each bracketed word, picks the first layout binding whose virtual key matches and whose
 * controller flag agrees with the current device.
 */
using System.Text.RegularExpressions;

/// <summary>
/// Replaces each [VirtualKey] token with the current device's binding, or its icon.
/// </summary>
public static class vgInputStringRemapper
{
	public static string ConvertStringWithInputRemap(string text)
	{
		vgInputManager manager = vgInputManager.GameInputManager;
		bool controller = vgPlayerInput.Instance.currentInputDevice != InputDevice.Keyboard;

		// \w+ excludes spaces, so a bracketed phrase containing a space is left unmatched.
		return Regex.Replace(text, @"\[(\w+)\]", match =>
		{
			vgKeyCodeToVirtualKey binding = manager.layout.mapping.Find(b => b.MatchesVirtualKey(match.Groups[1].Value) == true && b.IsControllerButton() == controller);
			// With no binding for this device, the token stays as written, brackets included.
			if (binding == null)
				return match.Value;

			if (manager.iconMap.HasIcon(binding.keyCode) == true)
				return manager.iconMap.GetIconName(binding.keyCode);

			// With no icon, the raw key code is shown; for example, a binding with keyCode
			// "return" turns the token into "return".
			return binding.keyCode;
		});
	}
}
