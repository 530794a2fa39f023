/// <summary>
/// Holds one static counter, ContinueFromPause, shared across the game.
/// </summary>
public class vgActionOutOfStreets
{
	public static int ContinueFromPause;
}
