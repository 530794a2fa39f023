using System.Collections.Generic;

/// <summary>
/// The game-wide blackboard: values by fragment, then key.
/// </summary>
public class vgBlackboardStatic
{
	public static vgBlackboardStatic Instance = new vgBlackboardStatic();

	public Dictionary<string, Dictionary<string, string>> fragments = new Dictionary<string, Dictionary<string, string>>();
}
