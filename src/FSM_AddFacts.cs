/// <summary>
/// A static switch, logFSM, that is read through ShouldLogFSM.
/// </summary>
public class FSM_AddFacts
{
	public static bool logFSM;

	public static bool ShouldLogFSM()
	{
		return logFSM;
	}
}
