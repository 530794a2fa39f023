// Stand-in for the game's outside servers on localhost: the speech database (/Primers/NAME.json)
// and the photo upload server (POST /photo_upload.php). Records are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Servers
{
	public class StubServer : IDisposable
	{
		public int Port;
		public string PhotoFolder;
		WebApplication app;
		Dictionary<string, Dictionary<string, string>> records = new Dictionary<string, Dictionary<string, string>>();
		HashSet<string> rolls = new HashSet<string>();

		public static void Main()
		{
			using (var server = Start(8080))
				server.app.WaitForShutdown();
		}

		public static StubServer Start(int port, string photoFolder = null)
		{
			var server = new StubServer { Port = port, PhotoFolder = photoFolder ?? Directory.CreateTempSubdirectory("photos").FullName };
			var builder = WebApplication.CreateSlimBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls("http://localhost:" + port);
			server.app = builder.Build();
			server.app.Map("/Primers/{**path}", (RequestDelegate)server.Speech);
			server.app.MapPost("/photo_upload.php", (RequestDelegate)server.Photo);
			server.app.StartAsync().Wait();
			return server;
		}

		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public void Dispose()
		{
			app.StopAsync().Wait();
			app.DisposeAsync().AsTask().Wait();
		}

		static Task Answer(HttpContext ctx, int status, string json)
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json";
			return ctx.Response.WriteAsync(json);
		}

		async Task Speech(HttpContext ctx)
		{
			var path = (string)ctx.Request.RouteValues["path"] ?? "";
			if (path.EndsWith(".json") == false)
			{
				await Answer(ctx, 404, "{\"error\":\"no such resource\"}");
				return;
			}
			path = path.Substring(0, path.Length - 5);
			var method = ctx.Request.Method;
			if (method == "POST" && ctx.Request.Query["x-http-method-override"] == "PATCH")
				method = "PATCH";
			Dictionary<string, string> body = null;
			if (method == "POST" || method == "PATCH")
			{
				try
				{
					using (var doc = await JsonDocument.ParseAsync(ctx.Request.Body))
						if (doc.RootElement.ValueKind == JsonValueKind.Object)
							body = doc.RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ValueKind == JsonValueKind.Null ? null : p.Value.GetRawText());
				}
				catch (JsonException)
				{
				}
				if (body == null)
				{
					await Answer(ctx, 400, "{\"error\":\"body is not a JSON object\"}");
					return;
				}
			}
			int status = 200;
			string json;
			lock (records)
			{
				records.TryGetValue(path, out var record);
				object answer = null;
				if (method == "GET" && path == "XGen")
					answer = records.Where(r => r.Key.Contains('/') == false && r.Value.ContainsKey("Text")).ToDictionary(r => r.Key, r => r.Value["Text"]);
				else if (method == "GET" && record == null)
					status = 404;
				else if (method == "GET")
					answer = record;
				else if (method == "DELETE")
					records.Remove(path);
				else if (method == "PATCH")
				{
					record = records[path] = record ?? new Dictionary<string, string>();
					foreach (var field in body)
						record[field.Key] = field.Value;
					answer = record;
				}
				else if (method == "POST" && path == "0")
				{
					var name = (records.Keys.Select(k => uint.TryParse(k, out var n) ? n : 0).DefaultIfEmpty(0u).Max() + 1).ToString();
					records[name] = body;
					answer = new Dictionary<string, string> { { "name", name } };
				}
				else if (method == "POST")
					answer = records[path] = body;
				else
					status = 405;
				json = status == 200 ? JsonSerializer.Serialize(answer) : "null";
			}
			await Answer(ctx, status, json);
		}

		async Task Photo(HttpContext ctx)
		{
			if (ctx.Request.HasFormContentType == false)
			{
				await Answer(ctx, 400, "{\"status\":\"error\",\"error\":\"not a form\"}");
				return;
			}
			var form = await ctx.Request.ReadFormAsync();
			string roll = form["photo_roll_id"];
			if (form.ContainsKey("photo_roll_id") == false)
			{
				if (form["agreed_to_terms"] != "1" || string.IsNullOrEmpty(form["email"]))
				{
					await Answer(ctx, 400, "{\"status\":\"error\",\"error\":\"terms not agreed or no email\"}");
					return;
				}
				lock (rolls)
				{
					roll = (rolls.Count + 1).ToString();
					rolls.Add(roll);
				}
				await Answer(ctx, 200, "{\"status\":\"ok\",\"results\":{\"PhotoRollID\":\"" + roll + "\"}}");
				return;
			}
			var file = form.Files["file"];
			string fileName = form["file_name"];
			bool known;
			lock (rolls)
				known = rolls.Contains(roll);
			if (known == false)
				await Answer(ctx, 404, "{\"status\":\"error\",\"error\":\"unknown photo roll\"}");
			else if (file == null || string.IsNullOrEmpty(fileName))
				await Answer(ctx, 400, "{\"status\":\"error\",\"error\":\"no file\"}");
			else
			{
				var folder = Directory.CreateDirectory(Path.Combine(PhotoFolder, roll)).FullName;
				using (var stream = File.Create(Path.Combine(folder, Path.GetFileName(fileName))))
					await file.CopyToAsync(stream);
				await Answer(ctx, 200, "{\"status\":\"ok\"}");
			}
		}
	}
}
