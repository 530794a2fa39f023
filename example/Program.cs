using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It starts the server stand-ins on localhost:8080, builds
/// each job's scene as the engine would load it, runs frames, delivers input, triggers and
/// clicks, and prints what came back, a line a step. The engine's own log goes to stderr.
/// </summary>
public static partial class Program
{
	public static int Main()
	{
		using (var server = Servers.StubServer.Start(8080))
		{
			vgPhotoUploader.BASE_URL = "http://localhost:8080/photo_upload.php";
			SpeechJob();
			InputJob();
			KeyRulesJob();
			TriggerJob();
			LabelJob();
			IconMapJob();
			LocalizationDumpJob();
			ResolutionJob();
			SafeZoneJob();
			PhotoJob();
			SaveLoadJob();
		}
		Say("done");
		return 0;
	}

	public static void Say(string line)
	{
		Console.WriteLine(line);
	}

	/// <summary>Runs frames of dt seconds until done() is true or the seconds run out; false on time-out.</summary>
	public static bool RunUntil(Func<bool> done, float seconds = 10f, float dt = 0.02f)
	{
		var end = DateTime.UtcNow.AddSeconds(seconds);
		while (done() == false)
		{
			if (DateTime.UtcNow > end)
				return false;
			EngineLoop.Frame(dt);
			System.Threading.Thread.Sleep(5);
		}
		return true;
	}
}
