using System.Linq;
using UnityEngine;
using Xunit;

public class MainScreenTests : GameTest
{
	static GameObject Item(int i) => Find("GameItem (" + i + ")");
	static GameItemManager Game(int i) => Item(i).GetComponent<GameItemManager>();
	/// <summary>
	/// Looks up prefix (A1) to prefix (A6), drops those that GameObject.Find does not see as active
	/// and returns the texts of their Label children, so the array's length is the number of
	/// options on screen.
	/// </summary>
	static string[] Options(string prefix) => Enumerable.Range(1, 6).Select(i => Find(prefix + " (A" + i + ")")).Where(o => o != null).Select(o => Text(o, "Label")).ToArray();

	[Fact]
	public void TheGamesListShowsTheServersMatches()
	{
		Assert.Equal(("Qui 12/06/2014 - 17:00 Arena de Sao Paulo", "Brasil", "Croacia"),
			(Text(Item(1), "Label (Informações partida)"), Text(Item(1), "Label (TimeA)"), Text(Item(1), "Label (TimeB)")));
		Assert.Equal(("flag-mexico", "flag-camaroes"), (SpriteName(Item(2), "Sprite (FlagA)"), SpriteName(Item(2), "Sprite (FlagB)")));
		Assert.Equal(new[] { "2-1", "?-?", "?-?", "1-0" }, Enumerable.Range(1, 4).Select(i => Game(i).hintTimeA + "-" + Game(i).hintTimeB));
		Assert.Equal(new[] { (false, false, false), (false, true, false), (true, true, false), (true, false, false) },
			Enumerable.Range(1, 4).Select(i => (Game(i).canEnter, Game(i).canHint, Game(i).canExit)));
		Assert.False(Item(1).collider.enabled);
		Assert.True(Item(1).transform.Find("Sprite (foreground-overlay)").gameObject.activeSelf);
		Assert.True(Item(4).transform.Find("Sprite (current-game)").gameObject.activeSelf);
	}

	[Fact]
	public void EnteringAndLeavingAMatch()
	{
		Click("GameItem (4)");
		Confirm("Selecionar Jogo!");
		// Entering is checked on both sides: the server records the match only when the sent
		// escolha is C, and the game keeps the match id in PlayerPrefs.
		Assert.Equal((4L, 4), (server.EnteredMatch, PlayerPrefs.GetInt("IdMatchWatching")));
		Assert.Equal("ball-icon", SpriteName(Item(4), "Sprite (Match Maker)"));
		// GameObject.Find returns only objects active in the hierarchy, so null means item 1 is
		// hidden or gone while a match is watched; leaving the match below brings it back.
		Assert.Null(Item(1));

		Click("GameItem (4)");
		Confirm("Deixar partida!");
		Assert.Equal((0L, 0), (server.EnteredMatch, PlayerPrefs.GetInt("IdMatchWatching")));
		Assert.Equal("x-icon", SpriteName(Item(4), "Sprite (Match Maker)"));
		Assert.NotNull(Item(1));
	}

	[Fact]
	public void AHintIsAskedForSentAndShown()
	{
		Click("GameItem (3)");
		Confirm("Selecionar Jogo!");
		Assert.Equal(("?", "?"), (Text("Label (HintA)"), Text("Label (HintB)")));
		Click("Button (Palpitar)");
		Confirm("Dê seu palpite!");
		foreach (string button in new[] { "Button (MoreA)", "Button (MoreA)", "Button (MoreA)", "Button (LessA)", "Button (MoreB)" })
			Click(button);
		Assert.Equal(("1", "0"), (Text("Label (HintA)"), Text("Label (HintB)")));

		Click("Button (Palpitar)");
		Assert.Null(Find("ScoreQuestion"));
		Assert.Equal(("1", "0"), (Game(3).hintTimeA, Game(3).hintTimeB));
		GameObject me = Find("Grid (Friends)").transform.GetChild(0).gameObject;
		Assert.Equal(("Jogador Mix", "1 x 0"), (Text(me, "Label (Name player)"), Text(me, "Label (Points)")));
	}

	[Fact]
	public void FriendsBetsOfAFinishedMatch()
	{
		FriendManager friends = Find("FriendsBets").GetComponent<FriendManager>();
		friends.FillCurrentGame(1);
		GameObject game = Find("FinishedGame");
		Assert.Equal(new[] { "Qui 12/06/2014 - 17:00 Arena de Sao Paulo", "Brasil", "Croacia", "3", "1" },
			new[] { "Label (Informações partida)", "Label (TimeA)", "Label (TimeB)", "Label (ResultA)", "Label (ResultB)" }.Select(l => Text(game, l)));
		Assert.Equal("flag-croacia", SpriteName(game, "Sprite (FlagB)"));
		Transform rows = Find("Grid (Friends)").transform;
		string[] Row(int i) => new[] { "Label (Position)", "Label (Name player)", "Label (Points)", "Label (Hint)" }.Select(l => Text(rows.GetChild(i).gameObject, l)).ToArray();
		Assert.Equal(new[] { "1", "Ana Souza", "120", "[F0C514]3 x 1[-]" }, Row(0));
		Assert.Equal(new[] { "2", "Jogador Mix", "80", "2 x 1" }, Row(1));
		Assert.Equal(new[] { "3", "Carlos Lima", "30", "" }, Row(2));
		Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => rows.GetChild(i).Find("Sprite (User Marker)").gameObject.activeSelf));
		Assert.False(rows.GetChild(3).gameObject.activeSelf);

		Engine.Run(6);
		friends.FillCurrentGame(1);
		Engine.Run(6);
		Assert.NotNull(rows.GetChild(0).Find("Sprite (default-photo-dark-green-background-icon)").GetComponent<UITexture>().mainTexture);
		// Hits counts requests per path, so exactly 1 shows that the second FillCurrentGame did
		// not request this friend's picture again after the first one was fetched.
		Assert.Equal(1, server.Hits["/100000000000001/picture"]);
	}

	[Fact]
	public void AnEventQuestionArrivesInTheEnteredMatchIsAnsweredAndTheGameGoesBack()
	{
		Click("GameItem (4)");
		Confirm("Selecionar Jogo!");
		// Six seconds on the engine clock are 120 frames of 50 ms, enough for the game to fetch
		// the entered match's first question and load its scene.
		Engine.Run(6);
		Assert.Equal("7-PerguntaEvento", Engine.scene);
		// A loaded scene's scripts get Awake and OnEnable during the load but Start only on the
		// next Frame, so one more frame runs before the question's texts are read.
		Engine.Frame();
		Assert.Equal("Quem marca o proximo gol?", Text("Label (Question)"));
		Assert.Equal(new[] { "Chile", "Australia", "Ninguem" }, Options("Answer"));
		Assert.Equal(("[1FB864]40[-]", "1"), (Text("Label (Current score)"), Text("Label (ScoreA)")));

		Click("Answer (A1)");
		Assert.Equal(new[] { "10", "20", "30" }, Options("Bet"));
		Assert.Equal("VALENDO QUANTOS PONTOS?", Text("Label (Question)"));
		Click("Bet (A2)");
		Engine.Run(4);
		// Bet (A2) is the second option shown, 20, and the server adds the bet's points on a right
		// guess: 40 + 20 = 60.
		Assert.Equal(("[1FB864]ACERTOU!!![-]", "[1FB864]60[-]"), (Text("Label (Result)"), Text("Label (Current score)")));
		Assert.Equal(7, Balls().Count(b => b == "ball-icon"));

		Engine.Run(4);
		Assert.Equal("6-Principal", Engine.scene);
		Engine.Frame();
		Assert.Equal("ball-icon", SpriteName(Item(4), "Sprite (Match Maker)"));
	}

	[Fact]
	public void AWrongGuessErrs_AndACancelledEventSaysSo()
	{
		OpenQuestion("7-PerguntaEvento", 1);
		Click("Answer (A2)");
		Click("Bet (A1)");
		Engine.Run(4);
		// A wrong guess leaves the score at 40, because the server adds the bet only when the
		// guess equals the question's right answer, though the bet still spends a ball.
		Assert.Equal(("[E74C3C]ERROU!!![-]", "[1FB864]40[-]"), (Text("Label (Result)"), Text("Label (Current score)")));

		// The server's count of questions handed out for match 4 carries on from the first
		// OpenQuestion in this test, so these three calls move further along to the penalty
		// question.
		OpenQuestion("7-PerguntaEvento", 3);
		Assert.Equal("Vai ter penalti?", Text("Label (Question)"));
		Click("Answer (A1)");
		Click("Bet (A1)");
		Engine.Run(4);
		// For a question marked anulada the server leaves points and balls unchanged and answers
		// with anulada true, which the scene shows under this title.
		Assert.Equal("Evento cancelado!", Text("Label (Title)"));
		Engine.Run(3);
		Assert.Equal("6-Principal", Engine.scene);
	}

	[Fact]
	public void APollIsAnsweredAndItsResultShown()
	{
		OpenQuestion("11-PerguntaEnquete", 2);
		Assert.Equal(("Quem foi o melhor em campo?", "10"), (Text("Label (Pergunta)"), Text("Label (Valendo)")));
		Assert.Equal(new[] { "Alexis Sanchez", "Arturo Vidal", "Tim Cahill" }, Options("Answer"));
		Click("Answer (A2)");
		Click("Button (Responder)");
		Engine.Run(3);
		Assert.Equal("6-Principal", Engine.scene);

		OpenQuestion("12-PerguntaEnqueteResultado", 1);
		Assert.Equal("Quem foi o melhor em campo?", Text("Label (Pergunta)"));
		Assert.Equal("Arturo Vidal", Find("Answer (A2)").transform.Find("Texts").Find("Label (Name Result)").GetComponent<UILabel>().text);
		// The server adds the player's own vote, A2 sent just before, to the poll's stored votes
		// and divides each count by their total, here 11, so each slider holds a share between 0
		// and 1.
		Assert.Equal(new[] { 5 / 11f, 4 / 11f, 2 / 11f }, Enumerable.Range(1, 3).Select(i => Find("Answer (A" + i + ")").GetComponent<UISlider>().value));
		// The server gives results only for alternatives the poll defines, and this poll has
		// three, so no fourth answer row is active.
		Assert.Null(Find("Answer (A4)"));
	}

	[Fact]
	public void APollWithoutAnAnswerAsksForOne_AndGoesBackWhenTimeIsUp()
	{
		OpenQuestion("11-PerguntaEnquete", 2);
		Click("Button (Responder)");
		Assert.Equal("Resposta requerida!", Text("Label (Title)"));
		// After 19 seconds on the engine clock the poll is still open; within the next 3 its time
		// runs out and the game goes back to the main screen.
		Engine.Run(19);
		Assert.Equal("11-PerguntaEnquete", Engine.scene);
		Engine.Run(3);
		Assert.Equal("6-Principal", Engine.scene);
	}
}
