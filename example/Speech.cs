/*
 * Builds four speech triggers, saves the first two speeches, and drives the speech database tool
 * and requests against the host in vgSpeechDatabaseRequest.hostName. Held fetches a speech's JSON
 * from that host's Primers path, or returns "none" on a failed status. Step polls either that text
 * or the library listing until it contains an expected part, then prints it. SpeechJob runs these
 * steps in order: push all, create, get, update, request update, delete, replace, update all,
 * metrics, get missing and request delete. It then checks whether a speech is due to be fetched
 * again.
 */
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// One HttpClient is shared by every Held call.
	/// </summary>
	static readonly System.Net.Http.HttpClient web = new();

	public static vgSpeechInstance[] BuildSpeeches()
	{
		UnityEditor.EditorApplication.currentScene = "Speech";
		vgSpeechLibrary.speeches.Clear();
		// The last two speeches have no name. Only the first two are saved, and only the third
		// trigger is one-shot.
		string[] names = { "greeting", "0", null, null };
		var s = new vgSpeechInstance[4];
		for (int i = 0; i < 4; i++)
		{
			var trigger = new GameObject("Speaker" + i).AddComponent<vgSpeechTrigger>();
			trigger.OneShot = i == 2;
			trigger.speech = s[i] = new vgSpeechInstance { speechName = names[i], Text = "Speech " + i };
			if (i < 2)
				s[i].Save();
		}
		return s;
	}

	public static string Held(string path)
	{
		// .Result blocks until the response arrives.
		var r = web.GetAsync("http://" + vgSpeechDatabaseRequest.hostName + "/Primers/" + path + ".json").Result;
		return r.IsSuccessStatusCode ? r.Content.ReadAsStringAsync().Result : "none";
	}
}

public static partial class Program
{
	static void Step(string what, string path, string part)
	{
		// With a path, reads the server's copy. With no path, lists the library as name=text
		// pairs.
		System.Func<string> shown = () => path != null ? Scene.Held(path) : string.Join(", ", vgSpeechLibrary.speeches.Select(kv => kv.Key + "=" + kv.Value.Text));
		// Waits up to 10 s, and Step prints whatever is shown even after a time-out.
		RunUntil(() => shown().Contains(part));
		Say("speech " + what + ": " + (path ?? "library") + " " + shown());
	}

	public static void SpeechJob()
	{
		EngineLoop.Reset();
		var s = Scene.BuildSpeeches();
		var tool = vgSpeechDatabaseRequestHandler.Init();
		tool.PushAllSpeechToServer();
		Step("push all", "greeting", "Speech 0");
		tool.CreateSpeechData(s[1]);
		Step("create 0", null, "1=");
		s[0].Text = "x";
		tool.GetSpeechData(s[0]);
		Step("get", null, "Speech 0");
		s[0].Text = "again";
		tool.UpdateSpeechData(s[0]);
		Step("update", "greeting", "again");
		new vgSpeechDatabaseRequest { speech = s[1], Recorded = true }.UpdateSpeechInDatabase();
		Step("request update", "1", "true");
		tool.DeleteSpeechData(s[1]);
		Step("delete 1", "1", "none");
		tool.ReplaceSpeechInEditor(s[1], 7);
		Step("replace by 7", null, "7=");
		s[0].Text = "x";
		tool.UpdateAllSpeeches();
		Step("update all", null, "again");
		tool.PushMetricsToServer("player1", "{\"Jumps\":\"12\"}");
		Step("metrics", "metric-results/player1", "12");
		var missing = new vgSpeechInstance { speechName = "missing", Text = "kept" };
		missing.Save();
		tool.GetSpeechData(missing);
		// done() is always false, so this just runs frames for 0.5 s. The Step that follows
		// matches at once, because every string contains "".
		RunUntil(() => false, 0.5f);
		Step("get missing", null, "");
		new vgSpeechDatabaseRequest { speech = s[0] }.DeleteSpeechInDatabase();
		Step("request delete", "greeting", "none");
		var fresh = new vgSpeechDatabaseRequest { speech = s[0], lastUpdatedAt = System.DateTime.UtcNow };
		// Compares a request stamped now with a new one whose lastUpdatedAt keeps its default.
		Say("speech old enough to fetch again: just fetched " + fresh.ShouldGetDataFromServer() + ", never fetched " + new vgSpeechDatabaseRequest().ShouldGetDataFromServer());
	}
}
