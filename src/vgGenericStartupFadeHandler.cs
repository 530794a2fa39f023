/*
 * A coroutine that starts a fade to opaque and waits one frame. It then moves the player to
 * destinationCoordinates and calls the gameplay manager, which fades back to 0.
 */
using System.Collections;
using UnityEngine;

public class vgGenericStartupFadeHandler
{
	public static string sceneToUnload;
	public static Vector3 destinationCoordinates;

	public static IEnumerator _LoadLevelWithTransitionAsync()
	{
		ScreenFader.main.Fade(1, 0.5f);
		yield return null;
		vgPlayerController.Instance.transform.position = destinationCoordinates;
		vg.core.gameplayManager.OnMapLoadCompleted();
	}
}
