/*
 * Static access to Unity's Time.deltaTime.
 */
using UnityEngine;

public static class vgTime
{
	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}
}
