/*
 * Shared save-handle names, the last manual save used, and the civilian data list.
 */
using System.Collections.Generic;

public static class vgGlobals
{
	public const string AUTO_SAVE_NAME = "autosave";
	public const string PAUSE_SAVE_HANDLE_NAME = "pause";
	public static string lastManualSaveUsed;
	public static List<string> civilianData = new List<string>();
}
