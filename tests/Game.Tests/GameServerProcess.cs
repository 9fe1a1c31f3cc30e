using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// The game server stand-in (stubs/GameServer), started for a test on a free loopback port; <see cref="Host"/> is
/// what the client's GAME_SERVER_HOST takes ("127.0.0.1:PORT"). Disposing stops it.
/// </summary>
public sealed class GameServerProcess : IDisposable
{
	private readonly Process process;

	public string Host { get; private set; }

	public string Url
	{
		get { return "http://" + Host + "/"; }
	}

	public GameServerProcess(params string[] options)
	{
		string dll = Path.Combine(AppContext.BaseDirectory, "GameServer.dll");
		var info = new ProcessStartInfo("dotnet")
		{
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.ArgumentList.Add(dll);
		info.ArgumentList.Add("--port");
		info.ArgumentList.Add("0");
		foreach (string option in options)
		{
			info.ArgumentList.Add(option);
		}
		this.process = Process.Start(info);
		this.process.ErrorDataReceived += (sender, e) => { };
		this.process.BeginErrorReadLine();

		const string LISTENING = "GameServer listening on http://";
		Task<string> read = Task.Run(() =>
		{
			string line;
			while ((line = this.process.StandardOutput.ReadLine()) != null)
			{
				if (line.StartsWith(LISTENING, StringComparison.Ordinal))
				{
					return line.Substring(LISTENING.Length).Split('/')[0];
				}
			}
			return null;
		});
		if (!read.Wait(TimeSpan.FromSeconds(60)) || read.Result == null)
		{
			Dispose();
			throw new InvalidOperationException("the game server stand-in did not start");
		}
		Host = read.Result;
		// 以降の出力 (要求ごとの 1 行) は読み捨てる
		Task.Run(() => { while (this.process.StandardOutput.ReadLine() != null) { } });
	}

	public void Dispose()
	{
		try
		{
			if (!this.process.HasExited)
			{
				this.process.Kill();
				this.process.WaitForExit(5000);
			}
		}
		catch (InvalidOperationException)
		{
		}
		this.process.Dispose();
	}
}
