/*
 * True when a and b differ by at most tolerance; the bound is inclusive.
 */
using UnityEngine;

public static class vgMathUtil
{
	public static bool Aprox( float a, float b, float tolerance )
	{
		return Mathf.Abs( a - b ) <= tolerance;
	}
}
