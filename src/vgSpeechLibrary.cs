/*
 * Global name-to-speech map. A rename fails when oldName is missing, or when newName exists and
 * overwrite is false; the instance's own speechName isn't changed.
 */
using System.Collections.Generic;

public static class vgSpeechLibrary
{
	public static Dictionary<string, vgSpeechInstance> speeches = new Dictionary<string, vgSpeechInstance>();

	public static bool TryToRenameSpeech( string oldName, string newName, bool overwrite )
	{
		vgSpeechInstance speech;
		if( speeches.TryGetValue(oldName, out speech) == false || (overwrite == false && speeches.ContainsKey(newName) == true) )
			return false;
		speeches.Remove( oldName );
		speeches[newName] = speech;
		return true;
	}
}
