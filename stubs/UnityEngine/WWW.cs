// Stand-in of the Unity engine (UnityEngine), from the game's callers: WWW and WWWForm over HttpClient.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal List<(string field, byte[] data, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => files.Add((fieldName, contents, fileName, mimeType));

		internal HttpContent Content()
		{
			if (files.Count == 0)
				return new FormUrlEncodedContent(fields);
			var content = new MultipartFormDataContent();
			foreach (var field in fields)
				content.Add(new StringContent(field.Value), field.Key);
			foreach (var file in files)
			{
				var part = new ByteArrayContent(file.data);
				part.Headers.ContentType = MediaTypeHeaderValue.Parse(file.mimeType);
				content.Add(part, file.field, file.fileName);
			}
			return content;
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;

		public bool isDone => task.IsCompleted;
		public string error { get; private set; }
		public string text { get; private set; } = "";
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
		public float uploadProgress { get; private set; }

		public WWW(string url, WWWForm form)
		{
			task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.PostAsync(url, form.Content()))
					{
						// uploadProgress stays 0 until a response arrives and then jumps to 1,
						// unlike Unity, which reports progress while the body is sent.
						uploadProgress = 1;
						foreach (var header in response.Headers.Concat(response.Content.Headers))
							responseHeaders[header.Key] = string.Join(", ", header.Value);
						text = await response.Content.ReadAsStringAsync();
						if (response.IsSuccessStatusCode == false)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			});
		}

		/// <summary>
		/// Dispose does nothing here, so a running request is not aborted as it is in Unity.
		/// </summary>
		public void Dispose() { }
	}
}
