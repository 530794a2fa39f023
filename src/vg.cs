/*
 * Static shortcuts. core reaches the game manager; gconsole keeps every logged line in memory and
 * passes it on to vgDebug; context clears queued save data.
 */
using System.Collections.Generic;

namespace JalneDex
{
	public class vg
	{
		public static vgGameManager core
		{
			get { return vgGameManager.Instance; }
		}

		public static class tools
		{
			public static class gconsole
			{
				public static List<string> lines = new List<string>();

				public static void AddLog(string text)
				{
					lines.Add(text);
					vgDebug.Log(text);
				}
			}
		}

		public static class context
		{
			public static void ClearAllDataForSave(string saveId)
			{
				foreach (var queue in vgSaveManager.Instance.queuedSaveDatas.Values)
					queue.RemoveAll(d => saveId == null || d.saveId == saveId);
			}
		}
	}
}
