/// <summary>
/// Scene singleton with a free-roam flag; OnDestroy clears Instance only if it is still current.
/// </summary>
public class vgSceneManager : vgMonoBehaviour
{
	public static vgSceneManager Instance;

	public bool IsInFreeRoam;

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
