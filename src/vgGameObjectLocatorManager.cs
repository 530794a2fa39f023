/*
 * Returns a named object's position. GameObject.Find sees only active objects, and a name with no
 * match throws.
 */
using UnityEngine;

public class vgGameObjectLocatorManager
{
	public static Vector3 FindCoordinates(string name)
	{
		return GameObject.Find(name).transform.position;
	}
}
