/// <summary>
/// Player singleton with confirm-timing fields; OnDestroy clears Instance only if it still refers
/// here.
/// </summary>
public class vgPlayerController : vgMonoBehaviour
{
	public float lastConfirmTime;
	public float holdConfirmDuration;

	public static vgPlayerController Instance { get; set; }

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
