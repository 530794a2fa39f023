/// <summary>
/// Forwards an event name to a PlayMaker state machine.
/// </summary>
public static class vgPlayMakerUtils
{
	public static void SendEvent(PlayMakerFSM fsm, string eventName)
	{
		fsm.SendEvent(eventName);
	}
}
