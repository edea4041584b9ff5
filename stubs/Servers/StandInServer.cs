// Stand-in for the game's two web services (not theirs): the ad check that AdManager asks
// (http://www.adcheck.example/cia.php) and the SMS top-up server that BackgroundService posts to
// (http://payments.example:8094/topup/smspay and /topup/smspayquery). A plain HTTP server on
// 127.0.0.1 at a free port, for tests and the host program: point WWW.serverOverride at Url and the game's addresses are
// re-pointed here. The ad check answers adAnswer ("ad=0" unless a test sets it). Every top-up is
// unpaid (status 0) until a test calls Pay for its trade id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public sealed class StandInServer : IDisposable
{
	public readonly string Url;
	// The body the ad check answers.
	public volatile string adAnswer = "ad=0";
	// The gems a new trade is for: the "value" every check of it answers.
	public int tradeGems = 100;

	// Every request: "METHOD /path?query" and the posted text.
	readonly List<(string request, string body)> requests = new List<(string, string)>();
	// trade id -> paid
	readonly Dictionary<string, bool> trades = new Dictionary<string, bool>();
	readonly HttpListener listener = new HttpListener();

	public StandInServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public (string request, string body)[] Requests
	{
		get { lock (requests) return requests.ToArray(); }
	}

	// The test's own call: the trade is paid from now on.
	public void Pay(string tradeId)
	{
		lock (trades) trades[tradeId] = true;
	}

	async Task Serve()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
			HttpListenerRequest request = context.Request;
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			lock (requests) requests.Add((request.HttpMethod + " " + request.Url.PathAndQuery, body));
			string path = request.Url.AbsolutePath, answer;
			int status = 200;
			if (path == "/cia.php") answer = adAnswer;
			else if (path == "/topup/smspay") answer = Commit();
			else if (path == "/topup/smspayquery") answer = Query(body);
			else { status = 404; answer = "not found"; }
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	// A new unpaid trade.
	string Commit()
	{
		string id;
		lock (trades) { id = "trade-" + (trades.Count + 1); trades[id] = false; }
		return "{\"result\":\"OK\",\"data\":{\"trade_id\":\"" + id + "\"}}";
	}

	// {"trade_id":"..."}: the trade's gems and status, 1 paid, 0 not yet; an unknown trade fails.
	string Query(string body)
	{
		string id;
		bool paid;
		try {
			using (JsonDocument doc = JsonDocument.Parse(body)) id = doc.RootElement.GetProperty("trade_id").GetString();
		} catch (Exception) { return "{\"result\":\"FAIL\"}"; }
		lock (trades) if (id == null || !trades.TryGetValue(id, out paid)) return "{\"result\":\"FAIL\"}";
		return "{\"result\":\"OK\",\"data\":{\"trade_id\":\"" + id + "\",\"value\":" + tradeGems + ",\"status\":" + (paid ? 1 : 0) + "}}";
	}

	public void Dispose()
	{
		listener.Stop();
		listener.Close();
	}
}
