/*
 * Clamps x and y so a rect of sizeDelta centred there stays on screen; a width of 100 on a
 * 1920-wide screen keeps x within 50 to 1870.
 */
using UnityEngine;

public static class vgMathPlus
{
	public static Vector3 ClampPositionOnScreen(RectTransform rect, Transform transform)
	{
		Vector3 position = transform.position;
		float halfWidth = rect.sizeDelta.x / 2;
		float halfHeight = rect.sizeDelta.y / 2;
		position.x = Mathf.Clamp(position.x, halfWidth, Screen.width - halfWidth);
		position.y = Mathf.Clamp(position.y, halfHeight, Screen.height - halfHeight);
		return position;
	}
}
