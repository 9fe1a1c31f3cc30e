using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Range 指定で続きから落とせるダウンローダー (1ファイル1オブジェクト).
/// </summary>
internal sealed class HttpDownloaderRange : MonoBehaviour
{
	/// <summary>書き込み中に IOException (ディスクフル等) が起きた</summary>
	internal static bool IsOccuredIOException { get; set; }

	private static readonly HttpClient client = new HttpClient();

	private CancellationTokenSource cancel = new CancellationTokenSource();
	private long received;

	/// <summary>落とすURL</summary>
	internal string Url { get; private set; }
	/// <summary>書き込み先 (レジュームファイル)</summary>
	internal string FilePath { get; private set; }
	/// <summary>既にディスクにある量と合わせた受信量</summary>
	internal long Received { get { return Interlocked.Read(ref this.received); } }
	/// <summary>結果</summary>
	internal NetworkDefinition.DOWNLOAD_RESULT Result { get; private set; }
	/// <summary>失敗の内容</summary>
	internal string Error { get; private set; }

	/// <summary>ダウンローダーのオブジェクトを作る.</summary>
	internal static HttpDownloaderRange Create(string url, string filePath)
	{
		var obj = new GameObject(typeof(HttpDownloaderRange).Name);
		var downloader = obj.AddComponent<HttpDownloaderRange>();
		downloader.Url = url;
		downloader.FilePath = filePath;
		downloader.Result = NetworkDefinition.DOWNLOAD_RESULT.DR_NONE;
		return downloader;
	}

	/// <summary>中断を要求する.</summary>
	internal void RequestCancel()
	{
		this.cancel.Cancel();
	}

	/// <summary>続きから最後まで落とす (終わるまで待つコルーチン).</summary>
	internal IEnumerator Download(DLAmountStatistics stats)
	{
		Task task = Task.Run(() => this.Transfer(this.cancel.Token));
		while (!task.IsCompleted)
		{
			if (stats != null)
			{
				stats.LoadNowAmount = (uint)Math.Min(this.Received, uint.MaxValue);
			}
			yield return null;
		}
		if (stats != null)
		{
			stats.LoadNowAmount = (uint)Math.Min(this.Received, uint.MaxValue);
		}
	}

	private async Task Transfer(CancellationToken token)
	{
		try
		{
			string folder = Path.GetDirectoryName(this.FilePath);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			long offset = File.Exists(this.FilePath) ? new FileInfo(this.FilePath).Length : 0;
			Interlocked.Exchange(ref this.received, offset);
			using (var request = new HttpRequestMessage(HttpMethod.Get, this.Url))
			{
				if (offset > 0)
				{
					request.Headers.Range = new RangeHeaderValue(offset, null);
				}
				using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token))
				{
					if (response.StatusCode == System.Net.HttpStatusCode.RequestedRangeNotSatisfiable)
					{
						// 既に全部ある
						this.Result = NetworkDefinition.DOWNLOAD_RESULT.DR_SUCCESS;
						return;
					}
					if (!response.IsSuccessStatusCode)
					{
						this.Error = "HTTP " + (int)response.StatusCode + " " + this.Url;
						this.Result = NetworkDefinition.DOWNLOAD_RESULT.DR_ERROR_FAIL;
						return;
					}
					bool append = offset > 0 && response.StatusCode == System.Net.HttpStatusCode.PartialContent;
					if (!append)
					{
						Interlocked.Exchange(ref this.received, 0);
					}
					using (var body = await response.Content.ReadAsStreamAsync(token))
					using (var file = new FileStream(this.FilePath, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
					{
						byte[] buffer = new byte[64 * 1024];
						int read;
						while ((read = await body.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
						{
							try
							{
								file.Write(buffer, 0, read);
							}
							catch (IOException)
							{
								IsOccuredIOException = true;
								throw;
							}
							Interlocked.Add(ref this.received, read);
						}
					}
				}
			}
			this.Result = NetworkDefinition.DOWNLOAD_RESULT.DR_SUCCESS;
		}
		catch (OperationCanceledException)
		{
			this.Error = "cancelled";
			this.Result = NetworkDefinition.DOWNLOAD_RESULT.DR_ERROR_FAIL;
		}
		catch (Exception e)
		{
			this.Error = e.Message;
			this.Result = IsOccuredIOException ? NetworkDefinition.DOWNLOAD_RESULT.DR_ERROR_DISKFULL : NetworkDefinition.DOWNLOAD_RESULT.DR_ERROR_FAIL;
		}
	}

	private void OnDestroy()
	{
		this.cancel.Cancel();
	}
}
