// Stand-in for the Bolada Mix game server (the real one can't be had here): serves the wire contract of ../../../shared/DESIGN.md from dados.json and keeps what the player sends for the run.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using StbImageWriteSharp;

public class GameServer
{
	public long EnteredMatch;
	public ConcurrentDictionary<string, int> Hits = new ConcurrentDictionary<string, int>();

	readonly int port;
	readonly JsonArray matches;
	readonly Dictionary<long, int> next = new Dictionary<long, int>();
	readonly Dictionary<long, string> votes = new Dictionary<long, string>();
	HttpListener listener;
	byte[] png;

	static readonly string[] QuestionKeys = new[] { "id", "titulo", "tempo", "valendo" }
		.Concat("ABCDEF".Select(c => "alternativa" + c)).Concat("ABCDEF".Select(c => "aposta" + c))
		.Concat("ABCDE".Select(c => "resultado" + c)).ToArray();

	public GameServer(int port)
	{
		this.port = port;
		matches = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dados.json")))["partidas"].AsArray();
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		new GameServer(port).Start();
		Console.WriteLine($"Game server stand-in on http://localhost:{port}/");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start()
	{
		var ms = new MemoryStream();
		new ImageWriter().WritePng(Enumerable.Repeat((byte)255, 50 * 50 * 4).ToArray(), 50, 50, ColorComponents.RedGreenBlueAlpha, ms);
		png = ms.ToArray();
		listener = new HttpListener();
		listener.Prefixes.Add($"http://localhost:{port}/");
		listener.Start();
		new Thread(Loop) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		try { listener?.Close(); } catch (Exception) { }
	}

	void Loop()
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			var res = ctx.Response;
			try
			{
				var path = ctx.Request.Url.AbsolutePath;
				Hits.AddOrUpdate(path, 1, (k, v) => v + 1);
				var answer = path.EndsWith("/picture") ? null : Answer(path.Trim('/'), ReadForm(ctx.Request));
				if (path.EndsWith("/picture")) Send(res, "image/png", png);
				else if (answer == null) res.StatusCode = 404;
				else Send(res, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer.ToJsonString()));
			}
			catch (Exception) { try { res.StatusCode = 500; } catch (Exception) { } }
			try { res.Close(); } catch (Exception) { }
		}
	}

	static void Send(HttpListenerResponse res, string type, byte[] body)
	{
		res.ContentType = type;
		res.ContentLength64 = body.Length;
		res.OutputStream.Write(body, 0, body.Length);
	}

	JsonNode Answer(string path, Dictionary<string, string> f)
	{
		var ok = new JsonObject { ["status"] = "ok" };
		long id = f.TryGetValue("id_partida", out var s) ? long.Parse(s) : 0;
		var m = matches.FirstOrDefault(x => (long)x["id"] == id);
		var p = m == null ? null : Player(m);
		switch (path)
		{
			case "partidas":
				var list = new JsonArray();
				foreach (var x in matches)
				{
					var o = Pick(x, "id", "status", "entrar", "palpitar", "time_A", "time_B", "dia", "hora", "estadio");
					foreach (var k in new[] { "time_A_palpite", "time_B_palpite" })
						o[k] = (string)Player(x)[k] == "-1" ? "" : (string)Player(x)[k];
					list.Add(o);
				}
				return new JsonObject { ["partidas"] = list };
			case "amigosPartida":
				if (m == null) return new JsonObject();
				var rows = m["bolao"].AsArray().Select(r => r.DeepClone());
				if ((string)m["status"] == "F") rows = rows.OrderByDescending(r => (int)r["pontosTotais"]);
				return new JsonObject
				{
					["partida"] = Pick(m, "id", "status", "time_A", "time_B", "time_A_placar", "time_B_placar", "dia", "hora", "estadio"),
					["bolao"] = new JsonArray(rows.ToArray())
				};
			case "escolherPartida":
				bool enter = f.GetValueOrDefault("escolha") == "C";
				foreach (var x in matches) if (enter || x == m) Player(x)["assistindo"] = enter && x == m;
				EnteredMatch = enter ? id : 0;
				return ok;
			case "palpitar":
				foreach (var k in new[] { "time_A_palpite", "time_B_palpite" })
					if (p != null) p[k] = f.GetValueOrDefault(k, "") is var v && v != "" ? v : "-1";
				return ok;
			case "atualizacaoPartida":
				var qs = m?["questoes"]?.AsArray();
				int n = next.GetValueOrDefault(id);
				if (id == 0 || id != EnteredMatch || qs == null || n >= qs.Count) return new JsonObject();
				next[id] = n + 1;
				var partida = Pick(m, "id", "time_A", "time_B", "time_A_placar", "time_B_placar");
				partida["pontosTotais"] = p["pontosTotais"].DeepClone();
				partida["bolasRestantes"] = p["bolasRestantes"].DeepClone();
				return new JsonObject { ["tipo"] = (string)qs[n]["tipo"], ["questao"] = Question(qs[n]), ["partida"] = partida };
			case "questaoEnquete":
				votes[long.Parse(f["id_questao"])] = f.GetValueOrDefault("opcao", "N");
				return ok;
			case "questaoEvento":
				var (qm, q) = Find(long.Parse(f["id_questao"]));
				var me = Player(qm);
				bool cancelled = (bool?)q["anulada"] ?? false, right = false;
				if (!cancelled)
				{
					var bet = f.GetValueOrDefault("aposta", "");
					right = f.GetValueOrDefault("palpite") == (string)q["certa"];
					if (right) me["pontosTotais"] = (int)me["pontosTotais"] + int.Parse((string)q["aposta" + bet] ?? "0");
					if (bet != "") me["bolasRestantes"] = (int)me["bolasRestantes"] - 1;
				}
				var pt = Pick(me, "pontosTotais", "bolasRestantes");
				pt["time_A_placar"] = qm["time_A_placar"].DeepClone();
				pt["time_B_placar"] = qm["time_B_placar"].DeepClone();
				return new JsonObject { ["questao"] = new JsonObject { ["anulada"] = cancelled, ["acertou"] = right }, ["partida"] = pt };
		}
		return null;
	}

	JsonObject Question(JsonNode q)
	{
		long poll = (long?)q["enquete"] ?? 0;
		var src = poll == 0 ? q : Find(poll).Item2;
		var o = Pick(src, QuestionKeys);
		o["id"] = q["id"].DeepClone();
		if (poll == 0) return o;
		var used = "ABCDE".Select(c => c.ToString()).Where(c => src["alternativa" + c] != null).ToList();
		var count = used.ToDictionary(c => c, c => (int?)src["votos"]?[c] ?? 0);
		if (votes.TryGetValue(poll, out var v) && count.ContainsKey(v)) count[v]++;
		double total = Math.Max(1, count.Values.Sum());
		foreach (var c in used) o["resultado" + c] = count[c] / total;
		return o;
	}

	static JsonObject Pick(JsonNode src, params string[] keys)
	{
		var o = new JsonObject();
		foreach (var k in keys) o[k] = src[k]?.DeepClone();
		return o;
	}

	static JsonNode Player(JsonNode m) => m["bolao"].AsArray().First(r => (bool)r["destacar"]);

	(JsonNode, JsonNode) Find(long id) => matches.SelectMany(m => (m["questoes"]?.AsArray() ?? new JsonArray()).Select(q => (m, q)))
		.First(t => (long)t.q["id"] == id);

	static Dictionary<string, string> ReadForm(HttpListenerRequest req)
	{
		var f = new Dictionary<string, string>();
		var body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
		var type = req.ContentType ?? "";
		var b = Regex.Match(type, "boundary=\"?([^\";]+)\"?");
		if (b.Success)
			foreach (var part in body.Split("--" + b.Groups[1].Value))
			{
				int i = part.IndexOf("\r\n\r\n");
				var name = Regex.Match(part.Substring(0, Math.Max(i, 0)), "\\bname=\"?([^\";\r\n]*)\"?");
				if (i >= 0 && name.Success) f[name.Groups[1].Value] = part.Substring(i + 4).TrimEnd('\r', '\n');
			}
		else if (type.StartsWith("application/x-www-form-urlencoded"))
			foreach (var kv in body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('=', 2)))
				f[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
		return f;
	}
}
