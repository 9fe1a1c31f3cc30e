// Part of the game server stand-in: the external resource host. The game downloads its resource archives and packs
// with GET (HttpDownloaderRange), going on from where a broken download stopped with "Range: bytes=N-".
using System;
using System.IO;
using System.Net;

internal static class ResourceFiles
{
	/// <summary>外部リソースの URL の始まり (ExternalResourceDefinition.GetPlatformFolderName; メッセージは小文字の /android/)</summary>
	internal const string ROOT = "/Android/";

	/// <summary>GET /&lt;path&gt;: the file DIR/&lt;path&gt;, all of it (200) or from the Range offset (206); 404 if absent, 416 past its end.</summary>
	internal static void Serve(string dir, HttpListenerContext context)
	{
		HttpListenerResponse response = context.Response;
		string path = null;
		if (!string.IsNullOrEmpty(dir))
		{
			string root = Path.GetFullPath(dir);
			path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
			if (!path.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(path))
			{
				path = null;
			}
		}
		if (path == null)
		{
			Console.WriteLine("GET " + context.Request.Url.AbsolutePath + " -> 404");
			response.StatusCode = 404;
			response.Close();
			return;
		}

		byte[] bytes = File.ReadAllBytes(path);
		long offset = 0;
		string range = context.Request.Headers["Range"];
		if (range != null && range.StartsWith("bytes=", StringComparison.Ordinal) && range.EndsWith("-", StringComparison.Ordinal)
			&& long.TryParse(range.Substring(6, range.Length - 7), out offset))
		{
			if (offset >= bytes.Length)
			{
				Console.WriteLine("GET " + context.Request.Url.AbsolutePath + " " + range + " -> 416");
				response.StatusCode = 416;
				response.AddHeader("Content-Range", "bytes */" + bytes.Length);
				response.Close();
				return;
			}
			response.StatusCode = 206;
			response.AddHeader("Content-Range", "bytes " + offset + "-" + (bytes.Length - 1) + "/" + bytes.Length);
		}
		else
		{
			offset = 0;
			response.StatusCode = 200;
		}
		Console.WriteLine("GET " + context.Request.Url.AbsolutePath + (range != null ? " " + range : string.Empty) + " -> " + response.StatusCode);
		response.ContentType = "application/octet-stream";
		response.ContentLength64 = bytes.Length - offset;
		response.OutputStream.Write(bytes, (int)offset, (int)(bytes.Length - offset));
		response.OutputStream.Close();
	}
}
