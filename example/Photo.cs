/*
 * Builds a photo uploader with an email and a queue of one-byte photos. PhotoEvent starts an
 * action and waits until either static uploader event fires, then returns that event's arguments
 * as one space-separated string. PhotoJob creates a roll, feeds the returned id back, uploads, and
 * then tries a roll with an empty email.
 */
using UnityEngine;

public static partial class Scene
{
	public static vgPhotoUploader BuildPhotoUploader(string email, int photos)
	{
		var u = new GameObject("PhotoUploader").AddComponent<vgPhotoUploader>();
		u.photoScreenEmailValue = email;
		for (int i = 0; i < photos; i++)
			u.queuedPhotoUploads.Add(new[] { (byte)i });
		return u;
	}

	public static string PhotoEvent(System.Action start)
	{
		string got = null;
		// Either handler fills got, so the wait ends on whichever event fires first. Both handlers
		// are removed afterwards so that later calls don't stack them.
		vgPhotoUploader.PhotoRollCreated created = (ok, error, id) => got = ok + " " + error + " " + id;
		vgPhotoUploader.PhotosUploaded uploaded = (ok, error) => got = ok + " " + error;
		vgPhotoUploader.OnPhotoRollCreated += created;
		vgPhotoUploader.OnPhotosUploaded += uploaded;
		start();
		Program.RunUntil(() => got != null);
		vgPhotoUploader.OnPhotoRollCreated -= created;
		vgPhotoUploader.OnPhotosUploaded -= uploaded;
		return got;
	}
}

public static partial class Program
{
	public static void PhotoJob()
	{
		EngineLoop.Reset();
		var u = Scene.BuildPhotoUploader("someone@example.com", 2);
		var roll = Scene.PhotoEvent(() => u.CreatePhotoRoll("someone@example.com"));
		Say("photo roll created: " + roll);
		// The roll-created string is ok, error and id joined by spaces, so the third part is the
		// roll id.
		u.photoRollId = roll.Split(' ')[2];
		Say("photos uploaded: " + Scene.PhotoEvent(u.UploadPhotos) + ", progress " + u.GetUploadProgress() + ", complete " + u.IsUploadComplete());
		Say("photo roll, empty email: " + Scene.PhotoEvent(() => u.CreatePhotoRoll("")));
	}
}
