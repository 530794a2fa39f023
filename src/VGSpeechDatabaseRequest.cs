using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public class vgSpeechDatabaseRequest
{
	#if UNITY_EDITOR
	public static string hostName = "localhost:8080";
	#else
	public static string hostName = "speech-db.example:80";
	#endif

	public vgSpeechInstance speech;
	public static TimeSpan ttl = new TimeSpan( 0, 5, 0 );
	public DateTime lastUpdatedAt;
	public bool Recorded;
	public bool Final;
	public bool ShouldDirtyEditorUI;

	public static HttpWebRequest BuildHttpRequest( string httpMethod, string path )
    {
        var request = WebRequest.CreateHttp( "http://" + hostName + "/Primers/" + path );
        request.Method = httpMethod;
        request.ContentType = "application/json";
        request.KeepAlive = true;
        return request;
    }

    public void CreateSpeechInDatabase()
    {
        var request = BuildHttpRequest( "POST", speech.speechName + ".json" );
        
		request.BeginGetRequestStream( iar => {
            Stream stream;
            try 
			{
                stream = request.EndGetRequestStream( iar );
            } 
			catch ( Exception e ) 
			{
                Debug.LogException( e );
                return;
            }

            var json = ToJSON();
            var body = Encoding.UTF8.GetBytes( json );
            try
            {
                stream.Write( body, 0, body.Length );
            }
            finally
            {
                stream.Close();
            }
            DoWithResponse( request, response => {} );
        }, null );
    }

    public void UpdateSpeechInDatabase()
    {
        var request = BuildHttpRequest( "PATCH", speech.speechName + ".json" );
        request.BeginGetRequestStream( iar => {
            Stream stream;
            try 
			{
                stream = request.EndGetRequestStream( iar );
            } 
			catch ( Exception e ) 
			{
                Debug.LogException( e );
                return;
            }
            var json = ToJSON();
            var body = Encoding.UTF8.GetBytes( json );
            try
            {
                stream.Write( body, 0, body.Length );
            }
            finally
            {
                stream.Close();
            }
            DoWithResponse( request, response => {} );
        }, null );
    }

    public void DeleteSpeechInDatabase()
    {
        var request = BuildHttpRequest( "DELETE", speech.speechName + ".json" );
        DoWithResponse( request, response => {} );
    }
	
	public void UpdateSpeechInEditor()
	{
		speech.Save();
	}

    public string ToJSON()
    {
        var dict = speech.ToDictionary();
        dict["Recorded"] = Recorded.ToString().ToLowerInvariant();
        return LitJson.JsonMapper.ToJson( dict );
    }

	/// <summary>
	/// Determines if we are old enough to get new data from the server. May be speech has been updated.
	/// </summary>
	/// <returns><c>true</c>, if get data from server was shoulded, <c>false</c> otherwise.</returns>
	public bool ShouldGetDataFromServer()
	{
		TimeSpan age = DateTime.UtcNow - lastUpdatedAt;
		return age > ttl;
	}

	public void SetFieldsFromResults( Dictionary<string, string> results )
	{
		speech.SetFieldsFromResults( results );
		string recorded;
		if( results.TryGetValue("Recorded", out recorded) )
			bool.TryParse( recorded, out Recorded );
	}

    public void ReplaceSpeechWithRemote( uint newSpeechID )
    {
		#if UNITY_EDITOR
		
		string newSpeechName = newSpeechID.ToString();
		if( vgSpeechLibrary.TryToRenameSpeech(speech.speechName, newSpeechName, false) == false ) // Only rename the files if necessary.
		{
			vgDebug.LogWarningFormat( "Could not find old speech {0} to rename", speech.speechName );
		}
				
		speech.speechName = newSpeechName;
		speech.Save();
		
		UpdateSpeechInEditor();
		
		#endif
    }

    public static void DoWithResponse( HttpWebRequest request, Action<HttpWebResponse> responseAction )
    {
        request.BeginGetResponse( iar => {
            try 
			{
                using ( var response = request.EndGetResponse( iar ) as HttpWebResponse ) 
				{
                    responseAction( response );
                }
            } 
			catch (Exception e) 
			{
                Debug.LogException( new Exception( "Exception occured working with speech update request: " +
                         request.Address.ToString(), e ) );
            }
        }, null );
    }
}
