/*
 * A HUD singleton whose ChangeFullScreen sizes root to the current screen width and height in
 * pixels.
 */
using UnityEngine;

public class vgHUDManager : vgMonoBehaviour
{
	public static vgHUDManager Instance;

	[Tooltip("Root of the HUD, fitted to the screen.")]
	public RectTransform root;

	public void Awake()
	{
		Instance = this;
	}

	public void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void ChangeFullScreen()
	{
		root.sizeDelta = new Vector2(Screen.width, Screen.height);
	}
}
