using UnityEngine;

public static partial class Scene
{
	public static vgPhotoUploader BuildPhotoUploader(string email, int photos)
	{
		var uploader = new GameObject("PhotoUploader").AddComponent<vgPhotoUploader>();
		uploader.photoScreenEmailValue = email;
		for (int i = 0; i < photos; i++)
			uploader.queuedPhotoUploads.Add(new byte[] { 0xFF, 0xD8, (byte)i, 0xFF, 0xD9 });
		return uploader;
	}

	public static string CreateRoll(vgPhotoUploader uploader, string email)
	{
		string got = null;
		vgPhotoUploader.PhotoRollCreated seen = (ok, error, id) => got = ok + " " + error + " " + id;
		vgPhotoUploader.OnPhotoRollCreated += seen;
		uploader.CreatePhotoRoll(email);
		Program.RunUntil(() => got != null);
		vgPhotoUploader.OnPhotoRollCreated -= seen;
		return got;
	}

	public static string Upload(vgPhotoUploader uploader)
	{
		string got = null;
		vgPhotoUploader.PhotosUploaded seen = (ok, error) => got = ok + " " + error;
		vgPhotoUploader.OnPhotosUploaded += seen;
		uploader.UploadPhotos();
		Program.RunUntil(() => got != null);
		vgPhotoUploader.OnPhotosUploaded -= seen;
		return got + " progress " + uploader.GetUploadProgress() + " complete " + uploader.IsUploadComplete();
	}
}

public static partial class Program
{
	public static void PhotoJob()
	{
		EngineLoop.Reset();
		var uploader = Scene.BuildPhotoUploader("someone@example.com", 2);
		var roll = Scene.CreateRoll(uploader, "someone@example.com");
		Say("photo roll created: " + roll);
		uploader.photoRollId = roll.Split(' ')[2];
		Say("photos uploaded: " + Scene.Upload(uploader));
		Say("photo roll, empty email: " + Scene.CreateRoll(uploader, ""));
	}
}
