using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;

public class vgSpeechDatabaseRequestHandler
{
	public static vgSpeechDatabaseRequestHandler Instance;
	public Dictionary<vgSpeechInstance, vgSpeechDatabaseRequest> speechesToRequests = new Dictionary<vgSpeechInstance, vgSpeechDatabaseRequest>();
	public Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();

	public static vgSpeechDatabaseRequestHandler Init()
	{
		if( Instance == null )
			Instance = new vgSpeechDatabaseRequestHandler();
		return Instance;
	}
	
	public void UpdateSpeechData( vgSpeechInstance speech )
	{
		#if UNITY_EDITOR
		if (string.IsNullOrEmpty(speech.speechName) == true)
			return;
		
		var request = new vgSpeechDatabaseRequest { 
			speech = speech
		};
		var requestUrl = speech.speechName + ".json?x-http-method-override=PATCH";

		var httpWebRequest = vgSpeechDatabaseRequest.BuildHttpRequest("POST", requestUrl );
		httpWebRequest.BeginGetRequestStream(( iar ) => {
			Stream stream;
			try 
			{
				stream = httpWebRequest.EndGetRequestStream(iar);
			}
			catch( Exception e ) 
			{
			    Debug.LogException( e );
			    return;
			}

			var json = request.ToJSON();
			var body = System.Text.Encoding.UTF8.GetBytes( json );
			try
			{
				stream.Write( body, 0, body.Length );
			}
			finally
			{
				stream.Close();
			}

			vgSpeechDatabaseRequest.DoWithResponse( httpWebRequest, (response) => {
				using ( var reader = new JsonTextReader( new
				System.IO.StreamReader( response.GetResponseStream() ) ) ) {
					var data = serializer.Deserialize( reader );
					var dict = ( data as Newtonsoft.Json.Linq.JObject ).ToObject<Dictionary<string, string>>();
						uint replacementID;
						if ( speech.speechName == "0" && dict.ContainsKey( "name" ) == true && uint.TryParse( dict["name"], out replacementID ) == true )
						{
							request.ReplaceSpeechWithRemote( replacementID );
							return;
						}
						request.SetFieldsFromResults( dict );
						request.UpdateSpeechInEditor();
				}
			});
		}, null );
		#endif
	}

	public void ReplaceSpeechInEditor( vgSpeechInstance speech, uint newSpeechID )
	{
		vgSpeechDatabaseRequest databaseRequest;
		if( speechesToRequests.TryGetValue(speech, out databaseRequest) == true )
		{
			databaseRequest.ReplaceSpeechWithRemote( newSpeechID );
		}
		else 
		{
			var request = new vgSpeechDatabaseRequest { speech = speech };
			request.ReplaceSpeechWithRemote( newSpeechID );
		}
	}

	public void CreateSpeechData( vgSpeechInstance speech )
	{
		#if UNITY_EDITOR
		if (string.IsNullOrEmpty(speech.speechName) == true)
			return;
		
		var request = new vgSpeechDatabaseRequest() {
			speech = speech
		};

		var httpWebRequest = vgSpeechDatabaseRequest.BuildHttpRequest( "POST", speech.speechName + ".json" );

		httpWebRequest.BeginGetRequestStream(( iar ) => {
			Stream stream;
			try 
			{
			    stream = httpWebRequest.EndGetRequestStream( iar );
			}
		 	catch( Exception e ) 
			{
			    Debug.LogException( e );
			    return;
			}
			
			var json = request.ToJSON();
			var body = System.Text.Encoding.UTF8.GetBytes( json );
			try
			{
				stream.Write( body, 0, body.Length );
			}
			finally
			{
				stream.Close();
			}
			
			vgSpeechDatabaseRequest.DoWithResponse( httpWebRequest,(response) => {
				using ( var reader = new JsonTextReader(new
				System.IO.StreamReader( response.GetResponseStream() ) ) ) {
					var data = serializer.Deserialize( reader );
					var dict = ( data as Newtonsoft.Json.Linq.JObject ).ToObject<Dictionary<string, string>>();

					uint replacementID;
					if ( speech.speechName == "0" && dict.ContainsKey( "name" ) == true && uint.TryParse( dict["name"], out replacementID ) == true )
					{
						request.ReplaceSpeechWithRemote( replacementID );
						return;
					}
					request.SetFieldsFromResults( dict );
					request.UpdateSpeechInEditor();
				}
			});
		}, null );
		#endif
	}

	public void DeleteSpeechData( vgSpeechInstance speech )
	{
		#if UNITY_EDITOR
		if (string.IsNullOrEmpty(speech.speechName) == true)
			return;

		var httpWebRequest = vgSpeechDatabaseRequest.BuildHttpRequest("DELETE", speech.speechName + ".json");

		vgSpeechDatabaseRequest.DoWithResponse( httpWebRequest, response => { } );
		#endif
	}

	public vgSpeechDatabaseRequest GetSpeechData( vgSpeechInstance speech )
	{
		#if UNITY_EDITOR
		var request = new vgSpeechDatabaseRequest { 
			speech = speech
		};
		var httpWebRequest = vgSpeechDatabaseRequest.BuildHttpRequest( "GET", speech.speechName + ".json" );
		vgSpeechDatabaseRequest.DoWithResponse( httpWebRequest, ( response) => {
			using ( var reader = new JsonTextReader( new
			System.IO.StreamReader( response.GetResponseStream() ) ) ) {
				var data = serializer.Deserialize( reader );
				var dict = ( data as Newtonsoft.Json.Linq.JObject ).ToObject<Dictionary<string, string>>();
				request.SetFieldsFromResults( dict );
				request.UpdateSpeechInEditor();
			}
		});
		speechesToRequests[speech] = request;
		#endif

		return null;
	}

	public void PushMetricsToServer( string userName, string metricsData )
	{
	#if ALLOW_METRIC_PUSH
		var request = vgSpeechDatabaseRequest.BuildHttpRequest("PATCH", "metric-results/" + userName + ".json");
		request.BeginGetRequestStream( iar => {
			Stream stream;
			try 
			{
				stream = request.EndGetRequestStream(iar);
			} 
			catch ( Exception e ) 
			{
				Debug.LogException( e );
			    return;
			}

			var body = System.Text.Encoding.UTF8.GetBytes(metricsData ?? "");
			try
			{
				stream.Write(body, 0, body.Length);
			}
			finally
			{
				stream.Close();
			}
			vgSpeechDatabaseRequest.DoWithResponse( request, response => {} );
		}, null );

		vgDebug.LogFormat( "Uploaded metric data to server from {0}", Time.realtimeSinceStartup );
		#endif
	}

    public void PushAllSpeechToServer()
    {
		#if UNITY_EDITOR
		var scene = UnityEditor.EditorApplication.currentScene;
		
        var speechToFix = new HashSet<vgSpeechInstance>();
        foreach ( var speech in vgSpeechInstance.GetAllSpeechInstances(scene) ) 
		{
            if ( string.IsNullOrEmpty( speech.speechName ) == true ) 
			{
                if ( speech.gameObject != null ) 
				{
					var triggerComponent = speech.gameObject.GetComponent<vgSpeechTrigger>();
					if( triggerComponent != null && triggerComponent.OneShot == true )
						continue; // can leave empty
                    vgDebug.LogError( "There is a Speech gameObject detected with speech ID number 0:" + 
                        speech.gameObject.name );
                } 
				else 
				{
                    vgDebug.LogError( "There is a Speech detected with speech ID number 0: " +
                            speech.Text );
                }
                continue;
            }
            this.speechesToRequests[speech] = new vgSpeechDatabaseRequest { speech = speech };
        }

        foreach ( var kv in vgSpeechDatabaseRequestHandler.Instance.speechesToRequests ) 
		{
            string speechName = kv.Key.speechName;
            if ( string.IsNullOrEmpty( kv.Key.speechName ) == false &&
                ( speechName == "" || speechName == "0" )
                            && System.Text.UTF8Encoding.ASCII.GetByteCount( kv.Key.Text) < 13 ) 
			{
                // no-op
            } 
			else 
			{
                kv.Value.CreateSpeechInDatabase();
            }
        }

        vgDebug.Log( "Uploaded " + this.speechesToRequests.Count +
                         " speeches successfully during the PreBuild phase!" );
		#endif
    }
	
	public void UpdateAllSpeeches()
	{
		vgSpeechDatabaseRequest request = new vgSpeechDatabaseRequest();
		var updatedAt = new DateTime( 2000, 1, 1 );
		
		var httpWebRequest = vgSpeechDatabaseRequest.BuildHttpRequest( "GET", "XGen.json");
		vgSpeechDatabaseRequest.DoWithResponse( httpWebRequest, ( response) => {
			using ( var reader = new JsonTextReader( new
			System.IO.StreamReader( response.GetResponseStream() ) ) ) 
			{
				var data = serializer.Deserialize( reader );
				var dict = ( data as Newtonsoft.Json.Linq.JObject ).ToObject<Dictionary<string, string>>();
				foreach( KeyValuePair<string, string> kvp in dict )
				{
					if( vgSpeechLibrary.speeches.TryGetValue(kvp.Key, out request.speech) == true )
					{
						request.SetFieldsFromResults( new Dictionary<string, string> { { "Text", kvp.Value } } );
						request.UpdateSpeechInEditor();

						if ( request.lastUpdatedAt > updatedAt )
							updatedAt = request.lastUpdatedAt;
					}
				}

				vgDebug.Log( "Downloaded " + this.speechesToRequests.Count + " speeches with updatedAt: " + updatedAt.ToLocalTime() );
			}
		});
		
		vgDebug.Log( "Downloaded " + this.speechesToRequests.Count +
						 " speeches with updatedAt: " + updatedAt.ToLocalTime() );
	}
}
