using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class vgPhotoUploader : vgMonoBehaviour
{
    public enum PhotoUploadStage
    {
        Idle,
        LoadPhotoData,
        TransferPhotos
    }

    public delegate void PhotosUploaded(bool success, string error);
    public delegate void PhotoRollCreated(bool success, string error, string rollId);

    public static vgPhotoUploader Instance { get; set; }

    public string photoRollId;
    public string photoScreenEmailValue;

    public static string BASE_URL = "https://photos.example/photo_upload.php";

    public List<byte[]> queuedPhotoUploads;

    public PhotoUploadStage uploadStage;
    
    public int uploadsRemaining;
    public bool successUploadingAll;
    public WWW currentWebResult;

    public bool isUploading { get; set; }

    public static event PhotosUploaded OnPhotosUploaded;

    public static event PhotoRollCreated OnPhotoRollCreated;

    public void Awake()
    {
        Instance = this;
        queuedPhotoUploads = new List<byte[]>();
    }

    public void OnDestroy()
    {
        Instance = null;
    }

    public void CreatePhotoRoll(string email)
    {
        StartCoroutine(_AsyncCreatePhotoRoll(email));
    }

    public IEnumerator _AsyncCreatePhotoRoll(string email)
    {
        WWWForm form = new WWWForm();

        string body = $@"{{
        ""agreed_to_terms"": ""1"",
        ""email"": ""{email}"",
        ""language_id"":""en""}}";

#if UNITY_GAMECORE
        form.AddField("body", body);
#else
        form.AddField("agreed_to_terms", "1");
        form.AddField("email", email);
        form.AddField("language_id", "en");
#endif
        WWW www = new WWW(BASE_URL, form);
        yield return www;

        int rollId;

        string compatibleJsonString;
#if UNITY_PS5
        if(www.error != null)
		{
			RaisePhotoRollCreated(false, www.error, null);
		}
		else
		{
			Debug.Log("CREATE PHOTO ROLL:\n"+www.text);
			RaisePhotoRollCreated(true, "Ok", null);
		}
#else
        Debug.Log(www.text);
        // We only care about the 'results'
        var startIndex = www.text.IndexOf("\"results\"");
        compatibleJsonString = startIndex != -1 ? www.text.Remove(0, startIndex) : "";
        Debug.Log("Adjust Json: " + compatibleJsonString);
        // We only care about the PhotoRollId
        startIndex = compatibleJsonString.IndexOf("\"PhotoRollID\"");

        compatibleJsonString = startIndex != -1 ? compatibleJsonString.Remove(0, startIndex) : "";

        // We only care about the PhotoRollId
        compatibleJsonString = compatibleJsonString.Replace(":", "");

        // We only care about the PhotoRollId
        compatibleJsonString = compatibleJsonString.Replace("\"PhotoRollID\"", "");

        // We only care about the PhotoRollId
        compatibleJsonString = compatibleJsonString.Replace("}", "");

        string betweenStrings = "";
        startIndex = compatibleJsonString.IndexOf("\"");
        if (startIndex != -1)
        {
            int nextEndIndex = compatibleJsonString.IndexOf("\"", startIndex + 1);
            if (nextEndIndex != -1)
            {
                betweenStrings = compatibleJsonString.Substring(startIndex + 1, nextEndIndex - (startIndex + 1));
            }
        }
        if ((www.error == null) && int.TryParse(betweenStrings, out rollId))
        {
            vgPhotoUploader.RaisePhotoRollCreated(true, "Ok", rollId.ToString());
        }
        else
        {
            vgPhotoUploader.RaisePhotoRollCreated(false, www.error, null);
        }
#endif
        www.Dispose();
    }

    public void UploadPhotos()
    {
        StartCoroutine(_AsyncUploadPhotos());
    }

    public void Update()
    {
        if (uploadStage == PhotoUploadStage.TransferPhotos)
        {
            if (currentWebResult == null)
            {
                Debug.LogError("UploadPhotos: In TransferPhotos state, but currentWebResult is NULL!");
            }
            else
            {
                bool success = true;

                if (currentWebResult.isDone)
                {
                    if (String.IsNullOrEmpty(currentWebResult.error))
                    {
                        Debug.Log("UploadPhotos: Successfully uploaded photo " + currentWebResult.text);
                        Debug.Log(currentWebResult.text);
                    }
                    else
                    {
                        Debug.LogError("UploadPhotos: Failed to upload photo! WWW ERROR: " + currentWebResult.error);
                        var extraErrors = currentWebResult.responseHeaders;
                        foreach (var keyValue in extraErrors)
                        {
                            Debug.LogError("Error header: key = " + keyValue.Key + ", value = " + keyValue.Value);
                        }
                        success = false;
                    }
                    currentWebResult.Dispose();
                    currentWebResult = null;
                    isUploading = false;
                    uploadStage = PhotoUploadStage.Idle;
                    successUploadingAll &= success;
                }
            }
        }
    }

    public bool UploadingPhotos()
    {
        return uploadStage != PhotoUploadStage.Idle;
    }

    public float GetUploadProgress()
    {
        int numTotalUploads = queuedPhotoUploads.Count;
        int numRemainingUploads = uploadsRemaining;
        if (numTotalUploads == 0)
            return 0f;

        float percentDone = (numTotalUploads - numRemainingUploads) / (float)numTotalUploads;

        if (uploadStage == PhotoUploadStage.TransferPhotos)
        {
            if (currentWebResult != null)
            {
                percentDone += (currentWebResult.uploadProgress / numTotalUploads);
            }
        }

        return percentDone;
    }

    public bool IsUploadComplete()
    {
        return (uploadStage == PhotoUploadStage.Idle) && (successUploadingAll == true);
    }

    public IEnumerator _AsyncUploadPhotos()
    {
        isUploading = true;
        uploadStage = PhotoUploadStage.LoadPhotoData;

        uploadsRemaining = queuedPhotoUploads.Count;
        successUploadingAll = true;

        for (int itr = 0; itr < queuedPhotoUploads.Count; itr++)
        {
            string email = ProfanityFilter.ScrubInput(photoScreenEmailValue);
            yield return new WaitForEndOfFrame();

            WWWForm form = new WWWForm();
            string bodyString = string.Format("{{\"email\":\"{0}\",\"photo_roll_id\":\"{1}\",\"file_name\":\"{2}\",\"language_id\":\"en\",\"content_version\": \"{3}\"}}",
                email, photoRollId, "img" + itr + ".jpg", Application.version);
            Debug.Log("Body string: [" + bodyString + "]");
#if UNITY_GAMECORE
            form.AddField("body", bodyString);

#else
            form.AddField("email", email);
            form.AddField("photo_roll_id", photoRollId);
            form.AddField("file_name", "img" + itr + ".jpg");
            form.AddField("language_id", "en");
#endif

            byte[] fileData = queuedPhotoUploads[itr];
            form.AddBinaryData("file", fileData, "img" + photoRollId + "_" + itr + ".jpg", "image/jpeg");
            queuedPhotoUploads[itr] = null;

            WWW www = new WWW(BASE_URL, form);
            yield return www;

            // We want to quickly free up references
            form = null;

            uploadStage = PhotoUploadStage.TransferPhotos;
            currentWebResult = www;
            yield return StartCoroutine(_WaitForWebResult());

            Debug.Log("UploadPhotos Result: " + uploadStage);

            uploadsRemaining--;
            yield return new WaitForEndOfFrame();
        }

        isUploading = false;
        uploadStage = PhotoUploadStage.Idle;
        RaisePhotosUploaded(successUploadingAll, successUploadingAll ? "Ok" : null);
    }

    public IEnumerator _WaitForWebResult()
    {
        while (uploadStage == PhotoUploadStage.TransferPhotos)
            yield return null;
    }

    public static void RaisePhotosUploaded(bool success, string error)
    {
        if (OnPhotosUploaded != null)
        {
            OnPhotosUploaded(success, error);
        }
    }

    public static void RaisePhotoRollCreated(bool success, string error, string rollId)
    {
        if (OnPhotoRollCreated != null)
        {
            OnPhotoRollCreated(success, error, rollId);
        }
    }
}
