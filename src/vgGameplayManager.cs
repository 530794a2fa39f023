/// <summary>
/// Takes the game manager's current mission when the map finishes loading, and fades the screen to
/// alpha 0 over 0.5 s.
/// </summary>
public class vgGameplayManager : vgMonoBehaviour
{
	public vgMission currentMission;
	public bool currentMissionCompleted;

	public void OnMapLoadCompleted()
	{
		currentMission = vgGameManager.Instance.currentMission;
		ScreenFader.main.Fade(0, 0.5f);
	}
}
