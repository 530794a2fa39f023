/*
 * Runs the photo uploader against a local stub server on a free port, checking roll creation,
 * upload of photos into the roll's folder, failure replies and the profanity filter. Each test
 * gets its own server and silences the error stream, and Dispose restores the stream and stops the
 * server.
 */
using System;
using System.IO;
using Servers;
using UnityEngine;
using Xunit;

public class PhotoTests : IDisposable
{
	readonly StubServer server = StubServer.Start(StubServer.FreePort());
	readonly TextWriter error = Console.Error;

	public PhotoTests()
	{
		// BASE_URL is static, so each test points it at its own server.
		vgPhotoUploader.BASE_URL = "http://localhost:" + server.Port + "/photo_upload.php";
		Console.SetError(new StringWriter());
	}

	public void Dispose()
	{
		Console.SetError(error);
		server.Dispose();
	}

	[Fact]
	public void RollCreatedThenTwoPhotosUploadedToIt()
	{
		EngineLoop.Reset();
		var u = Scene.BuildPhotoUploader("someone@example.com", 2);
		var roll = Scene.PhotoEvent(() => u.CreatePhotoRoll("someone@example.com"));
		Assert.Matches("^True Ok [0-9]+$", roll);
		// The roll reply is expected as success flag, status and id, so the id is the third word.
		u.photoRollId = roll.Split(' ')[2];
		Assert.Equal("True Ok", Scene.PhotoEvent(u.UploadPhotos));
		Assert.Equal(1f, u.GetUploadProgress());
		Assert.True(u.IsUploadComplete());
		Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(Path.Combine(server.PhotoFolder, u.photoRollId, "img1.jpg")));
		Assert.Equal(2, Directory.GetFiles(Path.Combine(server.PhotoFolder, u.photoRollId)).Length);
	}

	[Fact]
	public void EmptyEmailAndUnknownRollFail()
	{
		EngineLoop.Reset();
		var u = Scene.BuildPhotoUploader("someone@example.com", 1);
		// An empty email is expected to fail with the server's status, and an unknown roll to fail
		// with no status text and leave the upload incomplete.
		Assert.Equal("False 400 Bad Request ", Scene.PhotoEvent(() => u.CreatePhotoRoll("")));
		u.photoRollId = "999";
		Assert.Equal("False ", Scene.PhotoEvent(u.UploadPhotos));
		Assert.False(u.IsUploadComplete());
	}

	[Fact]
	public void ScrubInputMasksListedWordsInAnyCase()
	{
		EngineLoop.Reset();
		Assert.Equal("**** it, hello", ProfanityFilter.ScrubInput("DAMN it, hello"));
	}
}
