/*
 * Calls the server API through ServerCom and checks the parsed reply. It then points ServerCom at
 * an address with no listener, to check that a failed call yields null and leaves the match
 * selection unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ServerComTests : GameTest
{
	[Fact]
	public void ACallReachesTheServerAndComesBackParsed()
	{
		Dictionary<string, object> amigos = ServerCom.CallApiAmigosPartida("1");
		Dictionary<string, object> partida = (Dictionary<string, object>)amigos["partida"];
		List<object> bolao = (List<object>)amigos["bolao"];
		Assert.Equal((1L, "F", 3L), (partida["id"], partida["status"], partida["time_A_placar"]));
		Assert.Equal((120L, false), (((Dictionary<string, object>)bolao[0])["pontosTotais"], ((Dictionary<string, object>)bolao[0])["destacar"]));
	}

	[Fact]
	public void AServerThatDoesNotAnswerGivesNull_AndEnteringAMatchThenDoesNothing()
	{
		// Nothing answers on port 1 of localhost, so the calls below get no reply.
		ServerCom.urlServidor = "http://localhost:1/";
		Assert.Null(ServerCom.CallApiPartidas());
		Click("GameItem (4)");
		Confirm("Selecionar Jogo!");
		Assert.Equal(0, PlayerPrefs.GetInt("IdMatchWatching"));
		Assert.Equal("x-icon", SpriteName(Find("GameItem (4)"), "Sprite (Match Maker)"));
	}
}
