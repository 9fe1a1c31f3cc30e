// Stand-in for the game server (not rebuilt): an HTTP server on the loopback address that answers the game's
// POST /<platform>/<feature>/<action> with HTTP 200 and a JSON object holding "time" (now, Unix seconds),
// "result_code" and every field the message's MessageRecieveData reads (Replies.cs), keeps what each user
// posted (Users.cs), serves master data from the project's data files encrypted the way the client's
// EncryptUtility decrypts (Masters.cs), starts and ends missions from the master rows (Missions.cs), and refuses
// every store receipt (the player stays unpaid).
//
// Options (or environment variables):
//   --host HOST[:PORT]   GAME_SERVER_HOST           where to listen (127.0.0.1 by default); loopback only
//   --port PORT          GAME_SERVER_PORT           the port (wins over a port in --host); 0 = a free one;
//                                                   18080 when neither names one
//   --masters DIR        GAME_SERVER_MASTER_DIR     master data files <name>.csv (002_Assets/Resources/Game/MasterDatas)
//   --maintenance        GAME_SERVER_MAINTENANCE=1  answer every message "maintenance" (result code MAINTENANCE_ALL)
//   --resources DIR      GAME_SERVER_RESOURCE_DIR   external resource files the game GETs (its external resource host is
//                                                   this server): GET /Android/<path> serves DIR/Android/<path>, from a Range offset if asked
// Once listening it prints one line "GameServer listening on http://HOST:PORT/ ..."; the client reaches it with
// GAME_SERVER_HOST=HOST:PORT. A line "<session id or user id> <JSON>" on its standard input puts the JSON's values into that
// user's record (a test's setting of a user's state, balances included), answered "planted ok".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

internal static class Program
{
	// MessageResultCode values the stand-in answers with (002_Assets/src/Assembly-CSharp/MessageResultCode.cs)
	internal const int RESULT_SUCCESS = 0;
	internal const int RESULT_MAINTENANCE_ALL = 90;
	internal const int RESULT_LOGIN_FAILED = 102;
	internal const int RESULT_FAILED_CHECK_PASSWORD = 143;
	internal const int RESULT_INVALID_APP_STORE_RECEIPT = 601;
	internal const int RESULT_INVALID_GOOGLE_PLAY_PAYLOAD = 602;

	// 既定のポート (root でなくても開ける高い番号)
	internal const int DEFAULT_PORT = 18080;

	private static int Main(string[] args)
	{
		string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
		string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		string masterDir = Environment.GetEnvironmentVariable("GAME_SERVER_MASTER_DIR");
		bool maintenance = Environment.GetEnvironmentVariable("GAME_SERVER_MAINTENANCE") == "1";
		string resourceDir = Environment.GetEnvironmentVariable("GAME_SERVER_RESOURCE_DIR");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--host" && i + 1 < args.Length)
			{
				host = args[++i];
			}
			else if (args[i] == "--port" && i + 1 < args.Length)
			{
				port = args[++i];
			}
			else if (args[i] == "--masters" && i + 1 < args.Length)
			{
				masterDir = args[++i];
			}
			else if (args[i] == "--resources" && i + 1 < args.Length)
			{
				resourceDir = args[++i];
			}
			else if (args[i] == "--maintenance")
			{
				maintenance = true;
			}
		}
		if (string.IsNullOrEmpty(host))
		{
			host = "127.0.0.1";
		}
		string name = host;
		int portNumber = DEFAULT_PORT;
		int colon = host.LastIndexOf(':');
		if (colon > 0 && host.IndexOf(':') == colon)
		{
			name = host.Substring(0, colon);
			if (!int.TryParse(host.Substring(colon + 1), out portNumber))
			{
				Console.Error.WriteLine("GameServer: bad port in host: " + host);
				return 2;
			}
		}
		if (!string.IsNullOrEmpty(port) && !int.TryParse(port, out portNumber))
		{
			Console.Error.WriteLine("GameServer: bad port: " + port);
			return 2;
		}
		if (portNumber < 0 || portNumber > 65535)
		{
			Console.Error.WriteLine("GameServer: bad port: " + portNumber);
			return 2;
		}
		if (string.IsNullOrEmpty(masterDir))
		{
			masterDir = Path.Combine(FindProjectRoot(), "002_Assets", "Resources", "Game", "MasterDatas");
		}

		Server server = null;
		// ポート 0: 空いているポートを OS に選ばせて、そこで開く (間に取られたら選び直す)
		for (int attempt = 0; server == null && attempt < 10; attempt++)
		{
			int listenPort = portNumber == 0 ? FreeLoopbackPort() : portNumber;
			var candidate = new Server(name + ":" + listenPort, masterDir, maintenance);
			candidate.ResourceDir = resourceDir;
			try
			{
				if (!candidate.Start())
				{
					return 1;
				}
				server = candidate;
			}
			catch (HttpListenerException e)
			{
				if (portNumber != 0)
				{
					Console.Error.WriteLine("GameServer: cannot listen on " + name + ":" + listenPort + ": " + e.Message);
					return 1;
				}
			}
		}
		if (server == null)
		{
			Console.Error.WriteLine("GameServer: found no free port");
			return 1;
		}
		Console.WriteLine("GameServer listening on " + server.Url + " (masters: " + masterDir + (maintenance ? ", maintenance" : "") + ")");
		Console.Out.Flush();
		// 標準入力の 1 行 "<セッション ID またはユーザー id> <JSON>": そのユーザーの記録に値を直接置く (テストの準備; 残高も)
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			int space = line.IndexOf(' ');
			Console.WriteLine("planted " + (space > 0 && server.Plant(line.Substring(0, space), line.Substring(space + 1)) ? "ok" : "failed"));
			Console.Out.Flush();
		}
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	private static int FreeLoopbackPort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	private static string FindProjectRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (dir != null)
		{
			if (File.Exists(Path.Combine(dir, "Game.csproj")))
			{
				return dir;
			}
			dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
		}
		return Directory.GetCurrentDirectory();
	}

	/// <summary>新しい持ち物の ID: その一覧が持つ最大の ID の次 (持ち物は一覧を離れるので, 一覧の長さでは前の ID と重なる)</summary>
	internal static int NextId(JsonArray list)
	{
		int max = 0;
		foreach (JsonNode entry in list)
		{
			max = Math.Max(max, int.Parse(entry["id"].ToJsonString()));
		}
		return max + 1;
	}
}

/// <summary>The listener and the routing of one request.</summary>
internal sealed class Server
{
	private readonly string host;
	private readonly bool maintenance;
	private readonly Replies replies;
	private readonly Users users = new Users();
	private readonly Masters masters;
	private readonly Features features;
	private readonly HomeFeatures homeFeatures;
	private readonly Routes routes;
	private readonly Missions missions;
	private readonly object gate = new object();
	private HttpListener listener;

	/// <summary>外部リソースのファイルを置いたフォルダ (無ければ GET は 404)</summary>
	internal string ResourceDir { get; set; }

	internal Server(string host, string masterDir, bool maintenance)
	{
		this.host = host;
		this.maintenance = maintenance;
		this.replies = new Replies();
		this.masters = new Masters(masterDir, this.replies.GameAssembly);
		this.features = new Features(masterDir, this.users, this.replies);
		this.homeFeatures = new HomeFeatures(masterDir, this.replies, this.users, this.features);
		this.routes = new Routes(this.users, this.replies, this.features.Rows);
		this.missions = new Missions(masterDir, this.replies.GameAssembly);
	}

	internal string Url
	{
		get { return "http://" + this.host + "/"; }
	}

	internal bool Start()
	{
		string name = this.host.Split(':')[0];
		IPAddress address;
		bool loopback = name == "localhost" || (IPAddress.TryParse(name, out address) && IPAddress.IsLoopback(address));
		if (!loopback)
		{
			Console.Error.WriteLine("GameServer: refusing to listen on a host that is not the loopback address: " + this.host);
			return false;
		}
		this.listener = new HttpListener();
		this.listener.Prefixes.Add("http://" + this.host + "/");
		this.listener.Start();
		new Thread(Loop) { IsBackground = true }.Start();
		return true;
	}

	private void Loop()
	{
		while (this.listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = this.listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Handle(context));
		}
	}

	private void Handle(HttpListenerContext context)
	{
		if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath.StartsWith(ResourceFiles.ROOT, StringComparison.Ordinal))
		{
			ResourceFiles.Serve(this.ResourceDir, context);
			return;
		}
		string body;
		using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
		{
			body = reader.ReadToEnd();
		}
		JsonObject reply;
		lock (this.gate)
		{
			reply = Answer(context.Request, body);
		}
		byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
		Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> result_code " + reply["result_code"]);
		context.Response.StatusCode = 200;
		context.Response.ContentType = "application/json";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.OutputStream.Close();
	}

	/// <summary>セッション ID (またはユーザー id) のユーザーの記録に JSON の値を置く</summary>
	internal bool Plant(string sessionId, string json)
	{
		lock (this.gate)
		{
			Dictionary<string, JsonNode> record = this.users.Find(sessionId, sessionId);
			if (record == null)
			{
				return false;
			}
			var planted = (JsonObject)JsonNode.Parse(json);
			// 植えたクラス (クラス判定) の前のクラスはクラス履歴 (user/get_user_class_history の class_history)
			if (planted.ContainsKey("class_id") && record.TryGetValue("class_id", out JsonNode before))
			{
				record["class_history"] = before?.DeepClone();
			}
			this.users.Keep(record, planted, true);
			return true;
		}
	}

	/// <summary>POST /&lt;platform&gt;/&lt;feature&gt;/&lt;action&gt;</summary>
	private JsonObject Answer(HttpListenerRequest request, string body)
	{
		var reply = new JsonObject();
		reply["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		reply["result_code"] = Program.RESULT_SUCCESS;

		string[] parts = request.Url.AbsolutePath.Trim('/').Split('/');
		if (parts.Length < 2)
		{
			return reply;
		}
		// <feature>/<action> (get_class_change_rule has no feature)
		string route = string.Join("/", parts, 1, parts.Length - 1);

		if (this.maintenance)
		{
			reply["result_code"] = Program.RESULT_MAINTENANCE_ALL;
			return reply;
		}
		if (route.StartsWith("premium_shop/purchase_at_", StringComparison.Ordinal))
		{
			// 課金レシートは常に不正 (プレイヤーは無課金のまま)
			reply["result_code"] = route.EndsWith("google_play", StringComparison.Ordinal)
				? Program.RESULT_INVALID_GOOGLE_PLAY_PAYLOAD
				: Program.RESULT_INVALID_APP_STORE_RECEIPT;
			return reply;
		}

		JsonObject posted = null;
		try
		{
			posted = string.IsNullOrWhiteSpace(body) ? null : JsonNode.Parse(body) as JsonObject;
		}
		catch (Exception)
		{
			posted = null;
		}

		// 呼び出し元のユーザー
		Dictionary<string, JsonNode> record;
		if (route == "user/sign_up")
		{
			record = this.users.SignUp();
		}
		else if (route == "user/login")
		{
			record = this.users.LogIn(Text(posted, "username"), Text(posted, "password"));
			if (record == null)
			{
				reply["result_code"] = Program.RESULT_LOGIN_FAILED;
				return reply;
			}
		}
		else if (route == "user/check_password")
		{
			// 引継ぎ: 引継ぎ ID とパスワードが合うユーザー (返答はそのユーザー名)
			record = this.users.CheckPassword(Text(posted, "succession_key"), Text(posted, "password"));
			if (record == null)
			{
				reply["result_code"] = Program.RESULT_FAILED_CHECK_PASSWORD;
				return reply;
			}
		}
		else
		{
			record = this.users.Find(request.Headers["X-FL-SessionId"], request.QueryString["uid"]);
		}
		if (record != null && route == "user/get_succession_key")
		{
			this.users.MakeSuccessionKey(record);
		}
		else if (record != null && route == "user/change_password")
		{
			// 引継ぎ用パスワード = 次からのログインパスワード
			record["password"] = Text(posted, "password");
			record["login_password_changed_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
		if (record != null && posted != null)
		{
			this.users.Keep(record, posted);
		}

		// この要求だけの値 (接続先ホスト名, 最新バージョン = クライアントのバージョン)
		var now = new Dictionary<string, JsonNode>();
		now["hostname"] = request.Headers["Host"] ?? this.host;
		now["external_resources_hostname"] = request.Headers["Host"] ?? this.host;
		string clientVersion = request.QueryString["client_version"];
		if (clientVersion != null)
		{
			now["newest_client_version"] = clientVersion;
		}

		if (route == "master/get_master_versions" || route == "master/get_masters")
		{
			this.masters.Answer(route, request.QueryString["masters"], reply);
			return reply;
		}
		int homeCode = this.homeFeatures.Answer(route, posted, record, reply);
		if (homeCode != Program.RESULT_SUCCESS)
		{
			reply["result_code"] = homeCode;
			return reply;
		}

		int code = this.features.Answer(route, posted, request.QueryString, record, reply);
		if (code != Program.RESULT_SUCCESS)
		{
			reply["result_code"] = code;
			return reply;
		}
		code = this.routes.Answer(route, posted, request.QueryString, record, reply);
		if (code != Program.RESULT_SUCCESS)
		{
			reply["result_code"] = code;
			return reply;
		}
		this.replies.Fill(route, reply, now, record);
		this.missions.Answer(route, posted, record, reply, this.users, this.replies);
		return reply;
	}

	private static string Text(JsonObject json, string key)
	{
		JsonNode node;
		if (json != null && json.TryGetPropertyValue(key, out node) && node is JsonValue value && value.TryGetValue(out string text))
		{
			return text;
		}
		return null;
	}
}
