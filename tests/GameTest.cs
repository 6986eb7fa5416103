using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: the game server stand-in on a free localhost port, and the game started on
// "6-Principal" with the start's scene code, played through the engine stand-in.
public abstract class GameTest : IDisposable
{
	protected readonly GameServer server;

	protected GameTest()
	{
		// Port 0 has the system pick a free port; the listener is stopped at once so the server
		// can bind that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = new GameServer(port);
		server.Start();
		ServerCom.urlServidor = ServerCom.urlFacebook = "http://localhost:" + port + "/";
		Engine.Start(Scenes.Build, "6-Principal");
		// One frame runs the first scene's Start methods, as the start does.
		Engine.Frame();
	}

	public void Dispose() { server.Stop(); }

	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static string Text(string name) => Find(name).GetComponent<UILabel>().text;
	protected static string Text(GameObject o, string child) => o.transform.Find(child).GetComponent<UILabel>().text;
	protected static string SpriteName(GameObject o, string child) => o.transform.Find(child).GetComponent<UISprite>().spriteName;
	protected static string[] Balls() => Engine.Tree(Find("BetBallsRoot")).Skip(1).Select(o => o.GetComponent<UISprite>().spriteName).ToArray();

	protected static void Click(string name)
	{
		Assert.True(Engine.Click(Find(name)), "click " + name);
		Engine.Frame();
	}

	protected static void Confirm(string title)
	{
		Assert.Equal(title, Text("Label (Title)"));
		Click("Button (Confirmar)");
	}

	// The player in match 4 and its questions brought up to the one the scene shows, as MatchUpdateManager does
	protected static void OpenQuestion(string scene, int questions)
	{
		ServerCom.SendMatchUserChose(4, "C");
		// The server's question cursor for a match counts calls for its whole life, so calls add
		// up within one test.
		for (int i = 0; i < questions; i++) ServerCom.CallApiAtualizacaoPartida("4");
		Application.LoadLevel(scene);
		Engine.Frame();
		// The first frame loads the scene at its end; the second runs the new scene's Start
		// methods.
		Engine.Frame();
	}
}
