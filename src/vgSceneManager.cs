public class vgSceneManager : vgMonoBehaviour
{
	public static vgSceneManager Instance;

	public bool IsInFreeRoam;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
