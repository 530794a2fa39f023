/*
 * Holds the mission list, current mission, difficulty, challenge and active scene name. Instance
 * is set in Awake and cleared only if it still points at this object.
 */
using System.Collections.Generic;

public class vgGameManager : vgMonoBehaviour
{
	public static vgGameManager Instance;

	public List<vgMission> missions = new List<vgMission>();
	public vgMission currentMission;
	public vgDifficulty difficulty;
	public string currentChallenge;
	public vgGameplayManager gameplayManager;
	public string activeSceneName;

	/// <summary>
	/// Forwards to vgSaveManager.Instance, so reading it needs a save manager that has already run
	/// Awake.
	/// </summary>
	public vgSaveMetaData metaData
	{
		get { return vgSaveManager.Instance.metaData; }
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
