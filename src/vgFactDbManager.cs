/*
 * Stores and reads blackboard facts in a two-level dictionary, keyed first by fragment name and
 * then by the hint's stringToSet.
 */
using System.Collections.Generic;

public static class vgFactDbManager
{
	// Sets the value on this machine only; nothing is sent to other players.
	public static void NoReplicateSetValue(vgBlackboardLocationHint hint, vgBlackboardStatic blackboard, string fragment, string value)
	{
		// Creates the fragment on the first write. Later writes to the same key overwrite the old
		// value.
		if( blackboard.fragments.ContainsKey(fragment) == false )
			blackboard.fragments[fragment] = new Dictionary<string, string>();
		blackboard.fragments[fragment][hint.stringToSet] = value;
	}

	public static string NoReplicateGetValue(vgBlackboardLocationHint hint, vgBlackboardStatic blackboard, string fragment)
	{
		Dictionary<string, string> values;
		string value;
		if( blackboard.fragments.TryGetValue(fragment, out values) == true && values.TryGetValue(hint.stringToSet, out value) == true )
			return value;
		// A missing fragment or key gives vgStatic.unsetFact instead of throwing.
		return vgStatic.unsetFact;
	}
}
