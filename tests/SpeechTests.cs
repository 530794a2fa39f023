/*
 * Exercises the speech database tools against a local stub server: pushing, creating, fetching,
 * updating, deleting and downloading speeches and pushing metrics, plus renames in the speech
 * library and the data time-to-live. Requests finish in the background, so tests poll with
 * Program.RunUntil and read what the server holds through Scene.Held, compared with none for
 * nothing stored. The error stream is captured in log so tests can check what was logged, and
 * Dispose restores it and stops the server.
 */
using System;
using System.IO;
using Servers;
using UnityEngine;
using Xunit;

public class SpeechTests : IDisposable
{
	readonly StubServer server = StubServer.Start(StubServer.FreePort());
	readonly TextWriter error = Console.Error;
	readonly StringWriter log = new StringWriter();

	public SpeechTests()
	{
		vgSpeechDatabaseRequest.hostName = "localhost:" + server.Port;
		// Clearing the static handler instance keeps one test's handler out of the next.
		vgSpeechDatabaseRequestHandler.Instance = null;
		Console.SetError(log);
	}

	public void Dispose()
	{
		Console.SetError(error);
		server.Dispose();
	}

	[Fact]
	public void PushAllStoresNamedSpeechesZeroTakesServerIdAndGetFetchesText()
	{
		EngineLoop.Reset();
		var s = Scene.BuildSpeeches();
		var tool = vgSpeechDatabaseRequestHandler.Init();
		tool.PushAllSpeechToServer();
		// Only the named speech is expected on the server, not the one named 1, and the log is
		// expected to mention Speaker3 but not Speaker2.
		Assert.True(Program.RunUntil(() => Scene.Held("greeting") != "none"));
		Assert.Contains("\"Text\":\"Speech 0\"", Scene.Held("greeting"));
		Assert.Equal("none", Scene.Held("1"));
		Assert.Contains("Speaker3", log.ToString());
		Assert.DoesNotContain("Speaker2", log.ToString());
		// Speech s[1], held under key 0, is expected to take the server's id 1 as its name and
		// library key.
		tool.CreateSpeechData(s[1]);
		Assert.True(Program.RunUntil(() => s[1].speechName == "1"));
		Assert.Same(s[1], vgSpeechLibrary.speeches["1"]);
		Assert.False(vgSpeechLibrary.speeches.ContainsKey("0"));
		s[0].Text = "draft";
		// Fetching is expected to replace the local draft text with the server's and keep the same
		// instance in the library.
		tool.GetSpeechData(s[0]);
		Assert.True(Program.RunUntil(() => s[0].Text == "Speech 0"));
		Assert.Same(s[0], vgSpeechLibrary.speeches["greeting"]);
	}

	[Fact]
	public void UpdatesAndMetricsReachServerOnceAndDownloadAllGivesEachSpeechItsOwnText()
	{
		EngineLoop.Reset();
		var s = Scene.BuildSpeeches();
		var tool = vgSpeechDatabaseRequestHandler.Init();
		s[0].Text = "again";
		tool.UpdateSpeechData(s[0]);
		Assert.True(Program.RunUntil(() => Scene.Held("greeting").Contains("again")));
		new vgSpeechDatabaseRequest { speech = s[0] }.DeleteSpeechInDatabase();
		Assert.True(Program.RunUntil(() => Scene.Held("greeting") == "none"));
		// RunUntil gives false when the condition stays unmet through the 0.5-second limit,
		// showing the deleted speech is not stored again.
		Assert.False(Program.RunUntil(() => Scene.Held("greeting") != "none", 0.5f));
		new vgSpeechDatabaseRequest { speech = s[0], Recorded = true }.UpdateSpeechInDatabase();
		Assert.True(Program.RunUntil(() => Scene.Held("greeting").Contains("\"Recorded\":\"true\"")));
		tool.PushMetricsToServer("player1", "{\"Jumps\":\"12\"}");
		Assert.True(Program.RunUntil(() => Scene.Held("metric-results/player1").Contains("12")));
		s[0].Text = "x";
		// Downloading all speeches is expected to replace the local x with the server's text
		// again.
		tool.UpdateAllSpeeches();
		Assert.True(Program.RunUntil(() => s[0].Text == "again"));
	}

	[Fact]
	public void GetOfSpeechServerLacksLogsAndChangesNothing()
	{
		EngineLoop.Reset();
		vgSpeechLibrary.speeches.Clear();
		var missing = new vgSpeechInstance { speechName = "missing", Text = "kept" };
		missing.Save();
		// Fetching a speech the server lacks is expected to log an exception and leave the text
		// and the library untouched.
		vgSpeechDatabaseRequestHandler.Init().GetSpeechData(missing);
		Assert.True(Program.RunUntil(() => log.ToString().Contains("[Exception]")));
		Assert.Equal("kept", missing.Text);
		Assert.Same(missing, Assert.Single(vgSpeechLibrary.speeches).Value);
	}

	[Fact]
	public void RenameRefusesUnheldNameAndTakenNameUnlessOverwriting()
	{
		EngineLoop.Reset();
		vgSpeechLibrary.speeches.Clear();
		var a = new vgSpeechInstance { speechName = "a" };
		a.Save();
		new vgSpeechInstance { speechName = "b" }.Save();
		// A rename is refused when the old name is not held, or when the new one is taken unless
		// overwrite is true; an overwrite leaves only the renamed speech.
		Assert.False(vgSpeechLibrary.TryToRenameSpeech("c", "d", false));
		Assert.False(vgSpeechLibrary.TryToRenameSpeech("a", "b", false));
		Assert.True(vgSpeechLibrary.TryToRenameSpeech("a", "b", true));
		Assert.Same(a, Assert.Single(vgSpeechLibrary.speeches).Value);
	}

	[Fact]
	public void DataOlderThanItsTtlIsFetchedAgain()
	{
		var request = new vgSpeechDatabaseRequest { lastUpdatedAt = DateTime.UtcNow };
		Assert.False(request.ShouldGetDataFromServer());
		// Moving lastUpdatedAt back by ttl plus one second makes the data old enough to fetch
		// again.
		request.lastUpdatedAt -= vgSpeechDatabaseRequest.ttl + TimeSpan.FromSeconds(1);
		Assert.True(request.ShouldGetDataFromServer());
	}
}
