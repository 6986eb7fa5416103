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
		// Every path ending in /picture is answered with this same all-white 50 by 50 PNG, whereas
		// Facebook's Graph API gives the profile picture of the user whose id is in the path.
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

	JsonNode Answer(string path, Dictionary<string, string> form)
	{
		var ok = new JsonObject { ["status"] = "ok" };
		long id = form.TryGetValue("id_partida", out var s) ? long.Parse(s) : 0;
		var match = matches.FirstOrDefault(x => (long)x["id"] == id);
		var player = match == null ? null : Player(match);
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
				if (match == null) return new JsonObject();
				var rows = match["bolao"].AsArray().Select(r => r.DeepClone());
				if ((string)match["status"] == "F") rows = rows.OrderByDescending(r => (int)r["pontosTotais"]);
				return new JsonObject
				{
					["partida"] = Pick(match, "id", "status", "time_A", "time_B", "time_A_placar", "time_B_placar", "dia", "hora", "estadio"),
					["bolao"] = new JsonArray(rows.ToArray())
				};
			case "escolherPartida":
				bool enter = form.GetValueOrDefault("escolha") == "C";
				foreach (var x in matches) if (enter || x == match) Player(x)["assistindo"] = enter && x == match;
				EnteredMatch = enter ? id : 0;
				return ok;
			case "palpitar":
				foreach (var k in new[] { "time_A_palpite", "time_B_palpite" })
					if (player != null) player[k] = form.GetValueOrDefault(k, "") is var v && v != "" ? v : "-1";
				return ok;
			case "atualizacaoPartida":
				var questions = match?["questoes"]?.AsArray();
				int n = next.GetValueOrDefault(id);
				if (id == 0 || id != EnteredMatch || questions == null || n >= questions.Count) return new JsonObject();
				next[id] = n + 1;
				var partida = Pick(match, "id", "time_A", "time_B", "time_A_placar", "time_B_placar");
				partida["pontosTotais"] = player["pontosTotais"].DeepClone();
				partida["bolasRestantes"] = player["bolasRestantes"].DeepClone();
				return new JsonObject { ["tipo"] = (string)questions[n]["tipo"], ["questao"] = Question(questions[n]), ["partida"] = partida };
			case "questaoEnquete":
				votes[long.Parse(form["id_questao"])] = form.GetValueOrDefault("opcao", "N");
				return ok;
			case "questaoEvento":
				var (questionMatch, question) = Find(long.Parse(form["id_questao"]));
				var me = Player(questionMatch);
				bool cancelled = (bool?)question["anulada"] ?? false, right = false;
				if (!cancelled)
				{
					var bet = form.GetValueOrDefault("aposta", "");
					right = form.GetValueOrDefault("palpite") == (string)question["certa"];
					if (right) me["pontosTotais"] = (int)me["pontosTotais"] + int.Parse((string)question["aposta" + bet] ?? "0");
					if (bet != "") me["bolasRestantes"] = (int)me["bolasRestantes"] - 1;
				}
				var scores = Pick(me, "pontosTotais", "bolasRestantes");
				scores["time_A_placar"] = questionMatch["time_A_placar"].DeepClone();
				scores["time_B_placar"] = questionMatch["time_B_placar"].DeepClone();
				return new JsonObject { ["questao"] = new JsonObject { ["anulada"] = cancelled, ["acertou"] = right }, ["partida"] = scores };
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
		var form = new Dictionary<string, string>();
		var body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
		var type = req.ContentType ?? "";
		var boundary = Regex.Match(type, "boundary=\"?([^\";]+)\"?");
		if (boundary.Success)
			foreach (var part in body.Split("--" + boundary.Groups[1].Value))
			{
				int i = part.IndexOf("\r\n\r\n");
				var name = Regex.Match(part.Substring(0, Math.Max(i, 0)), "\\bname=\"?([^\";\r\n]*)\"?");
				if (i >= 0 && name.Success) form[name.Groups[1].Value] = part.Substring(i + 4).TrimEnd('\r', '\n');
			}
		else if (type.StartsWith("application/x-www-form-urlencoded"))
			foreach (var kv in body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('=', 2)))
				form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
		return form;
	}
}
