using System;
using System.Collections.Concurrent;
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
			RedirectStandardInput = true,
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
		// 以降の出力 (要求ごとの 1 行) は読み捨てる; Plant の答えは待つ人に渡す
		Task.Run(() =>
		{
			string line;
			while ((line = this.process.StandardOutput.ReadLine()) != null)
			{
				if (line.StartsWith("planted ", StringComparison.Ordinal))
				{
					this.planted.Add(line);
				}
			}
		});
	}

	private readonly BlockingCollection<string> planted = new BlockingCollection<string>();

	/// <summary>A user's state set in the server's record directly (the user of the session): the JSON's values, balances included.</summary>
	public void Plant(string session, string json)
	{
		this.process.StandardInput.WriteLine(session + " " + json.Replace('\n', ' '));
		this.process.StandardInput.Flush();
		string answer;
		if (!this.planted.TryTake(out answer, TimeSpan.FromSeconds(30)) || answer != "planted ok")
		{
			throw new InvalidOperationException("the server did not plant " + json + ": " + answer);
		}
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
