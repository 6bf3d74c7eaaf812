// Stand-in for the game's server: an HttpListener on 127.0.0.1 that answers the client's requests from a small in-memory state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Listens on 127.0.0.1 on a free port. Requests are routed by the file name of their path
/// (first.php, main.php ...) whatever the folder, and answered from the player state of their
/// AppCenterID. Replies are HTTP 200 (404 for a net-game room that is gone), text/plain, UTF-8
/// without BOM, without a trailing newline.
/// </summary>
public sealed partial class GameServer : IDisposable
{
	readonly object sync = new object();
	readonly Dictionary<string, PlayerState> players = new Dictionary<string, PlayerState>();
	readonly Dictionary<string, Func<Request, string>> routes = new Dictionary<string, Func<Request, string>>();
	HttpListener listener;
	Thread thread;

	/// <summary>"127.0.0.1:PORT" once started.</summary>
	public string Address { get; private set; }

	/// <summary>Called with "GET /path?query" (or "POST ...") for each request.</summary>
	public Action<string> Requested;

	/// <summary>The clock for the apple refill and the daily check; the host points it at the game's time.</summary>
	public Func<DateTime> Clock = () => DateTime.UtcNow;

	/// <summary>The draws of the lucky mix; the host seeds it.</summary>
	public Random Random = new Random(1);

	public GameServer()
	{
		AddStartRoutes();
		AddShopRoutes();
		AddFriendRoutes();
		AddGameRoutes();
		AddMiscRoutes();
		AddNetGameRoutes();
	}

	public void Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		Address = "127.0.0.1:" + port;
		listener = new HttpListener();
		listener.Prefixes.Add("http://" + Address + "/");
		listener.Start();
		thread = new Thread(Listen);
		thread.IsBackground = true;
		thread.Name = "GameServer";
		thread.Start();
	}

	public void Dispose()
	{
		HttpListener l = listener;
		listener = null;
		if (l != null)
		{
			try { l.Stop(); } catch (ObjectDisposedException) { }
			l.Close();
		}
		if (thread != null && thread != Thread.CurrentThread)
			thread.Join(2000);
		thread = null;
	}

	/// <summary>The state of a player, created with the starting values for a new id.</summary>
	public PlayerState Player(string appCenterId)
	{
		lock (sync)
		{
			return PlayerLocked(appCenterId ?? string.Empty);
		}
	}

	PlayerState PlayerLocked(string appCenterId)
	{
		PlayerState p;
		if (!players.TryGetValue(appCenterId, out p))
		{
			p = new PlayerState(appCenterId);
			p.Notices.Add(new NoticeState(1, "News", "Send your friends an apple every day!"));
			p.Notices.Add(new NoticeState(3, "Event", "http://" + Address + "/notice/event.png"));
			players[appCenterId] = p;
		}
		return p;
	}

	void Listen()
	{
		while (true)
		{
			HttpListener l = listener;
			if (l == null)
				return;
			HttpListenerContext context;
			try
			{
				context = l.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			catch (InvalidOperationException)
			{
				return;
			}
			Serve(context);
		}
	}

	void Serve(HttpListenerContext context)
	{
		string reply;
		int status = 200;
		try
		{
			Request request = Request.From(context.Request);
			Action<string> requested = Requested;
			if (requested != null)
				requested(request.Method + " " + request.RawUrl);
			Func<Request, string> route;
			lock (sync)
			{
				if (routes.TryGetValue(request.FileName, out route))
					reply = route(request);
				else
					reply = "-1";
			}
		}
		catch (RoomGone)
		{
			reply = string.Empty;
			status = 404;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("GameServer: " + e);
			reply = "-1";
		}

		try
		{
			byte[] body = new UTF8Encoding(false).GetBytes(reply);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.OutputStream.Close();
		}
		catch (HttpListenerException)
		{
		}
		catch (IOException)
		{
		}
	}

	/// <summary>The player of a request (its AppCenterID); call with the lock held.</summary>
	PlayerState PlayerOf(Request request)
	{
		PlayerState p = PlayerLocked(request.Get("AppCenterID"));
		string google = request.Get("GoogleID");
		if (google != string.Empty)
			p.GoogleId = google;
		return p;
	}

	/// <summary>Joins reply fields with ':'.</summary>
	static string Join(List<string> fields)
	{
		return string.Join(":", fields);
	}

	static string Base64(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
	}

	static string FromBase64(string text)
	{
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}
		catch (FormatException)
		{
			return text;
		}
	}

	static int ToInt(string text, int fallback)
	{
		int n;
		return int.TryParse(text, out n) ? n : fallback;
	}
}

/// <summary>A request: its file name, its raw query and (for POST) its form, parsed without turning '+' into space.</summary>
public sealed class Request
{
	public string Method;
	public string RawUrl;
	public string FileName;
	public Dictionary<string, string> Values = new Dictionary<string, string>();

	public string Get(string key)
	{
		string value;
		return Values.TryGetValue(key, out value) ? value : string.Empty;
	}

	public int GetInt(string key, int fallback)
	{
		int n;
		return int.TryParse(Get(key), out n) ? n : fallback;
	}

	public static Request From(HttpListenerRequest http)
	{
		Request request = new Request();
		request.Method = http.HttpMethod;
		request.RawUrl = http.RawUrl ?? "/";

		string path = request.RawUrl;
		string query = string.Empty;
		int mark = path.IndexOf('?');
		if (mark >= 0)
		{
			query = path.Substring(mark + 1);
			path = path.Substring(0, mark);
		}
		int slash = path.LastIndexOf('/');
		request.FileName = Uri.UnescapeDataString(slash >= 0 ? path.Substring(slash + 1) : path).ToLowerInvariant();

		// The client never escapes its query: split on '&' and the first '=', keep '+' as it is,
		// and undo only the %XX escapes that the transport may have added.
		request.Parse(query, false);

		if (http.HasEntityBody)
		{
			string body;
			using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			// WWWForm posts application/x-www-form-urlencoded: escaped normally.
			request.Parse(body, true);
		}
		return request;
	}

	void Parse(string text, bool form)
	{
		if (string.IsNullOrEmpty(text))
			return;
		foreach (string pair in text.Split('&'))
		{
			if (pair.Length == 0)
				continue;
			int eq = pair.IndexOf('=');
			string key = eq >= 0 ? pair.Substring(0, eq) : pair;
			string value = eq >= 0 ? pair.Substring(eq + 1) : string.Empty;
			if (form)
			{
				key = key.Replace('+', ' ');
				value = value.Replace('+', ' ');
			}
			Values[Unescape(key)] = Unescape(value);
		}
	}

	static string Unescape(string text)
	{
		try
		{
			return Uri.UnescapeDataString(text);
		}
		catch (UriFormatException)
		{
			return text;
		}
	}
}
