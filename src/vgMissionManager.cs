/*
 * Singleton for the current mission and save flags; its mission list is vgGameManager's, and
 * OnDestroy clears Instance only if it still points here.
 */
using System.Collections.Generic;

public class vgMissionManager : vgMonoBehaviour
{
	public static vgMissionManager Instance;

	public vgMission currentMission;
	public bool autoSaveGameOnMissionTransition;
	public string cachedCollectableState;

	public List<vgMission> missions
	{
		get { return vgGameManager.Instance.missions; }
	}

	public void Awake()
	{
		Instance = this;
	}

	public void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
