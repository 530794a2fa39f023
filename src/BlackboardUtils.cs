/*
 * Decides whether a GameObject passes a location hint's tag filter on enter or exit.
 */
using UnityEngine;

public static class BlackboardUtils
{
	public static bool CheckFilterCriteria(vgBlackboardLocationHint hint, GameObject gameObject, bool isExit = false)
	{
		// Passes when there is no requiredTag, or on an exit while checkOnExit is false. Otherwise
		// the tag must match exactly.
		if( string.IsNullOrEmpty(hint.requiredTag) == true || (isExit == true && hint.checkOnExit == false) )
			return true;
		return gameObject.tag == hint.requiredTag;
	}
}
