// The start's scene code: Unity's part. Builds each scene's objects as the game's scenes hold them,
// named as the scripts look them up, with the scripts on them and their fields joined. No art:
// sprites are names only.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Builds one scene's objects from its name. A name with no case here builds nothing. Scenes 11
	/// and 12 share Enquete, and the option passed changes what each answer item holds and what the
	/// main object is called.
	/// </summary>
	public static void Build(string scene)
	{
		switch (scene)
		{
			case "6-Principal": Principal(); break;
			case "7-PerguntaEvento": Evento(); break;
			case "11-PerguntaEnquete": Enquete(PerguntaEnquete.AnswerOption.Responder); break;
			case "12-PerguntaEnqueteResultado": Enquete(PerguntaEnquete.AnswerOption.Resultado); break;
			// "8-PerguntaConhecimento": no script of this project is on it.
		}
	}

	/// <summary>
	/// PopUps come first. The inactive "Prefabs" object holds the item templates handed to
	/// FriendManager and RankingFriends, so the templates themselves stay hidden.
	/// </summary>
	static void Principal()
	{
		PopUps();
		GameObject prefabs = Obj("Prefabs", null, false);
		GameManager gameManager = Obj("GameManager").AddComponent<GameManager>();
		TabManager tabManager = Obj("TabManager").AddComponent<TabManager>();
		tabManager.gameManager = gameManager;

		// GameList sits under GameArea. GameManager.FillGameList pairs server match i with child i
		// of this list, so these four items cap how many matches show: with six matches, only the
		// first four are filled.
		gameManager.gameList = Obj("GameList", Obj("GameArea"));
		gameManager.gameList.AddComponent<UIGrid>();
		for (int i = 1; i <= 4; i++)
		{
			// Items are named "GameItem (1)" to "GameItem (4)". Each item's labels and sprites are
			// children named as GameItemManager looks them up.
			GameItemManager item = Button<GameItemManager>("GameItem (" + i + ")", gameManager.gameList);
			item.gameManagerScript = gameManager;
			foreach (string label in new[] { "Label (TimeA)", "Label (TimeB)", "Label (Informações partida)" }) Label(label, item.gameObject);
			foreach (string sprite in new[] { "Sprite (FlagA)", "Sprite (FlagB)" }) Sprite(sprite, item.gameObject);
			Sprite("Sprite (Match Maker)", item.gameObject, "x-icon");
			// The current-game and foreground-overlay sprites start inactive.
			Sprite("Sprite (current-game)", item.gameObject, "current-game", false);
			Sprite("Sprite (foreground-overlay)", item.gameObject, "foreground-overlay", false);
		}

		// Palpite: o painel que GameManager.OpenScoreQuestion abre
		gameManager.scoreQuestion = Obj("ScoreQuestion", null, false);
		// GameManager.OpenScoreQuestion finds "Label (HintA)", "Label (HintB)" and "Button
		// (Palpitar)" by these exact names as direct children of scoreQuestion, so renaming or
		// reparenting them here breaks that lookup.
		ScoreboardButton palpitar = Button<ScoreboardButton>("Button (Palpitar)", gameManager.scoreQuestion);
		palpitar.buttonFunction = ScoreboardButton.ButtonFunction.Confirmar;
		palpitar.tabManager = tabManager;
		// Both hint labels start as "?" until OpenScoreQuestion copies an item's hints in.
		palpitar.scoreboardLabelTimeA = Label("Label (HintA)", gameManager.scoreQuestion, "?");
		palpitar.scoreboardLabelTimeB = Label("Label (HintB)", gameManager.scoreQuestion, "?");
		// Builds four buttons named from the enum member and the team, such as "Button (MoreA)" or
		// "Button (LessB)". Each is tied to the same hint label that the Palpitar button reads for
		// that team.
		foreach (ScoreboardButton.ButtonFunction function in new[] { ScoreboardButton.ButtonFunction.More, ScoreboardButton.ButtonFunction.Less })
			foreach (string team in new[] { "A", "B" })
			{
				ScoreboardButton button = Button<ScoreboardButton>("Button (" + function + team + ")", gameManager.scoreQuestion);
				button.buttonFunction = function;
				button.scoreboardLabel = team == "A" ? palpitar.scoreboardLabelTimeA : palpitar.scoreboardLabelTimeB;
			}

		// Palpites dos amigos na partida
		GameObject friendItem = Sprite("FriendItem", prefabs).gameObject;
		// The template's labels and photo object are named as FriendManager fills them.
		foreach (string label in new[] { "Label (Name player)", "Label (Points)", "Label (Hint)", "Label (Position)", "Label (FacebookID)" }) Label(label, friendItem);
		Obj("Sprite (default-photo-dark-green-background-icon)", friendItem).AddComponent<UITexture>();
		Sprite("Sprite (User Marker)", friendItem, "user-marker");
		// The chained assignment gives the tab manager and this method the same FriendManager,
		// which TabManager.RefreshPanel later calls.
		FriendManager friendManager = tabManager.friendManager = Obj("FriendsBets").AddComponent<FriendManager>();
		friendManager.friendItem = friendItem;
		// The match panel and the friends grid both sit under FriendsBets itself.
		friendManager.uiPanelPartida = Obj("Panel (Partida)", friendManager.gameObject);
		GameObject finishedGame = Obj("FinishedGame", friendManager.uiPanelPartida);
		foreach (string label in new[] { "Label (Informações partida)", "Label (ResultA)", "Label (ResultB)", "Label (TimeA)", "Label (TimeB)" }) Label(label, finishedGame);
		Sprite("Sprite (FlagA)", finishedGame);
		Sprite("Sprite (FlagB)", finishedGame);
		friendManager.rankingFriendsList = Obj("Grid (Friends)", friendManager.gameObject);
		friendManager.rankingFriendsList.AddComponent<UIGrid>();

		// Ranking dos amigos
		GameObject rankingItem = Obj("RankingItem", prefabs);
		// The ranking template holds only a position, a name and a background sprite.
		Label("Label (Position)", rankingItem);
		Label("Label (Name player)", rankingItem);
		Sprite("Sprite (square-dark-green)", rankingItem);
		// RankingFriends and its UIGrid share the "Ranking" object, so the grid lays out the
		// children that object gets.
		RankingFriends ranking = Obj("Ranking").AddComponent<RankingFriends>();
		ranking.gameObject.AddComponent<UIGrid>();
		ranking.friendItem = rankingItem;

		// These buttons have no parent, so they sit at the scene root.
		Button<FacebookShareScreen>("Button (Share)", null);
		Button<GameExit>("Button (Exit)", null);
		// With team "Team", the current-game children are named "Sprite (FlagTeamA)", "Label
		// (ScoreTeamA)" and so on.
		Scoreboard("Team").gameObject.AddComponent<ScoreboardManager>();
		Obj("MatchUpdateManager").AddComponent<MatchUpdateManager>();
		// Adds one FakePerguntas button per enum member, named after it, so adding a member adds a
		// button.
		foreach (FakePerguntas.QuestionType type in System.Enum.GetValues(typeof(FakePerguntas.QuestionType)))
			Button<FakePerguntas>("Button (" + type + ")", null).questionType = type;
	}

	/// <summary>
	/// Builds the event question. The scoreboard's team is empty, so its children are "Sprite
	/// (FlagA)", "Label (ScoreA)" and so on.
	/// </summary>
	static void Evento()
	{
		PopUps();
		Scoreboard scoreboard = Scoreboard("");
		GameObject labelQuestion = Label("Label (Question)", null).gameObject;
		GameObject timerSprite = Sprite("Sprite (Timer)", null, "timer").gameObject;
		timerSprite.AddComponent<Timer>();
		GameObject timerLabel = Label("Label (Timer)", null).gameObject;
		timerLabel.AddComponent<TimerText>();
		GameObject guessPanel = Obj("Panel (Guess)");
		GameObject betPanel = Obj("Panel (Bet)", null, false);
		GameObject resultPanel = Obj("Panel (Result)", null, false);
		// The "cod" labels start inactive.
		UILabel finalGuess = Label("Label (Guess)", resultPanel), finalGuessCod = Label("Label (Guess cod)", resultPanel, "", false);
		UILabel finalBet = Label("Label (Bet)", resultPanel), finalBetCod = Label("Label (Bet cod)", resultPanel, "", false);
		GameObject backgroundAnswer = Sprite("Sprite (Background answer)", resultPanel, "", false).gameObject;
		UILabel labelResult = Label("Label (Result)", resultPanel);
		resultPanel.AddComponent<AudioSource>();
		// The panels and final labels must exist before Options, which wires them in. Clicking a
		// guess hides the guess panel and shows the bet panel; clicking a bet hides the bet panel
		// and shows the result panel.
		GameObject[] guesses = Options(guessPanel, "Answer", betPanel, finalGuess, finalGuessCod, finalBet, finalBetCod);
		GameObject[] bets = Options(betPanel, "Bet", resultPanel, finalGuess, finalGuessCod, finalBet, finalBetCod);

		// A pergunta, a aposta (ativa com o painel) e o resultado (ativo com o painel)
		foreach (GameObject o in new[] { Obj("PerguntaEvento"), betPanel, resultPanel })
		{
			// A PerguntaEvento goes on three objects: a standalone "PerguntaEvento" object, the
			// bet panel and the result panel. All three share the same panels, timer, labels and
			// scoreboard.
			PerguntaEvento p = o.AddComponent<PerguntaEvento>();
			// Only the result panel's script gets the Result type; the other two get None.
			p.answerType = o == resultPanel ? PerguntaEvento.AnswerType.Result : PerguntaEvento.AnswerType.None;
			p.betPanel = betPanel;
			p.resultPanel = resultPanel;
			p.timerSprite = timerSprite;
			p.timerLabel = timerLabel;
			p.labelQuestion = labelQuestion;
			p.scoreboard = scoreboard.gameObject;
			p.backgroundAnswer = backgroundAnswer;
			p.labelResult = labelResult;
			p.finalGuessCodLabel = finalGuessCod;
			p.finalBetCodLabel = finalBetCod;
			// The bet panel's script gets the six bet options; the other two get the six guess
			// options.
			GameObject[] r = o == betPanel ? bets : guesses;
			// Options always returns six objects, so indexes 0 to 5 exist.
			p.r1 = r[0]; p.r2 = r[1]; p.r3 = r[2]; p.r4 = r[3]; p.r5 = r[4]; p.r6 = r[5];
		}
	}

	// As opções de um painel: escolher uma mostra o painel seguinte
	static GameObject[] Options(GameObject panel, string prefix, GameObject next, UILabel guess, UILabel guessCod, UILabel bet, UILabel betCod)
	{
		// Makes the six options of one panel.
		GameObject[] options = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			// Options are named "Answer (A1)" to "Answer (A6)", or "Bet (A1)" to "Bet (A6)", and
			// start inactive.
			PerguntaEvento p = Button<PerguntaEvento>(prefix + " (A" + (i + 1) + ")", panel, false);
			// The prefix "Bet" gives the Bet type; any other prefix gives Guess.
			p.answerType = prefix == "Bet" ? PerguntaEvento.AnswerType.Bet : PerguntaEvento.AnswerType.Guess;
			// The cast maps option A1 to underlying value 1, and so on up to A6 and value 6.
			p.answerNumber = (PerguntaEvento.AnswerNumber)(i + 1);
			p.answerLabel = Label("Label", p.gameObject);
			p.finalGuessAnswerLabel = guess;
			p.finalGuessCodLabel = guessCod;
			p.finalBetAnswerLabel = bet;
			p.finalBetCodLabel = betCod;
			// Because the whole panel is hidden, the clicked option goes inactive along with its
			// siblings.
			ShowOnClick show = p.gameObject.AddComponent<ShowOnClick>();
			show.show = next;
			show.hide = panel;
			options[i] = p.gameObject;
		}
		return options;
	}

	/// <summary>
	/// Builds five answer items plus one main PerguntaEnquete that holds them and the chosen-answer
	/// label they share.
	/// </summary>
	static void Enquete(PerguntaEnquete.AnswerOption option)
	{
		PopUps();
		GameObject[] answerItem = new GameObject[5];
		UILabel chosenAnswer = Label("Label (Chosen answer)", null);
		for (int i = 0; i < 5; i++)
		{
			PerguntaEnquete item = Button<PerguntaEnquete>("Answer (A" + (i + 1) + ")", null, false);
			// Each item's option is the enum's underlying value i+1, so A1 has value 1.
			item.answerOption = (PerguntaEnquete.AnswerOption)(i + 1);
			item.chosenAnswer = chosenAnswer;
			answerItem[i] = item.gameObject;
			// When answering, an item gets a plain label. For results, it gets a label under
			// "Texts" and a UISlider on the item itself.
			if (option == PerguntaEnquete.AnswerOption.Responder) Label("Label", item.gameObject);
			else
			{
				Label("Label (Name Result)", Obj("Texts", item.gameObject));
				item.gameObject.AddComponent<UISlider>();
			}
		}
		// The main object is "Button (Responder)" when answering and "PerguntaEnquete" for
		// results. Either way it gets a collider through Button.
		PerguntaEnquete pergunta = Button<PerguntaEnquete>(option == PerguntaEnquete.AnswerOption.Responder ? "Button (Responder)" : "PerguntaEnquete", null);
		pergunta.answerOption = option;
		pergunta.answerItem = answerItem;
		pergunta.chosenAnswer = chosenAnswer;
		pergunta.pergunta = Label("Label (Pergunta)", null);
		pergunta.clipboard = Label("Label (Valendo)", null);
		pergunta.timerLabel = Label("Label (Timer)", null).gameObject;
		pergunta.timerLabel.AddComponent<TimerText>();
	}

	/// <summary>
	/// Builds three inactive pop-ups under "PopUps", each holding a PopUpBox with a title and a
	/// body. Loading gets the body "Carregando..." and no buttons. Alert gets Confirmar. Confirm
	/// gets Confirmar and Cancelar.
	/// </summary>
	static void PopUps()
	{
		GameObject popUps = Obj("PopUps");
		foreach (string type in new[] { "Alert", "Confirm", "Loading" })
		{
			GameObject box = Obj("PopUpBox", Obj("PopUp (" + type + ")", popUps, false));
			Label("Label (Title)", box);
			Label("Label (Body)", box, type == "Loading" ? "Carregando..." : "");
			if (type == "Loading") continue;
			// Confirmar keeps the default AnswerValue, Yes, the enum's first member. Its UILabel
			// sits on the button object itself.
			Button<ButtonManager>("Button (Confirmar)", box).gameObject.AddComponent<UILabel>();
			if (type == "Confirm")
			{
				ButtonManager cancelar = Button<ButtonManager>("Button (Cancelar)", box);
				// Only Cancelar answers No.
				cancelar.answerValue = ButtonManager.AnswerValue.No;
				cancelar.gameObject.AddComponent<UILabel>();
			}
		}
	}

	// O placar do jogador: pontos, as dez bolas de aposta e o jogo atual
	static Scoreboard Scoreboard(string team)
	{
		// The scoreboard's root object is always named "Scoreboard", whatever the team.
		Scoreboard scoreboard = Obj("Scoreboard").AddComponent<Scoreboard>();
		scoreboard.currentScoreLabel = Label("Label (Current score)", scoreboard.gameObject);
		scoreboard.betBallsRoot = Obj("BetBallsRoot", scoreboard.gameObject);
		// Ten ball sprites are named "Sprite (Ball 1)" to "Sprite (Ball 10)".
		for (int i = 1; i <= 10; i++) Sprite("Sprite (Ball " + i + ")", scoreboard.betBallsRoot, "ball-icon");
		GameObject currentGame = Obj("CurrentGameScore", scoreboard.gameObject);
		foreach (string side in new[] { "A", "B" })
		{
			Sprite("Sprite (Flag" + team + side + ")", currentGame);
			Label("Label (Score" + team + side + ")", currentGame);
		}
		return scoreboard;
	}

	/// <summary>
	/// With no parent, the object stays at the scene root. The active flag is set after parenting,
	/// so an inactive child exists but stays hidden until activated.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		o.SetActive(active);
		return o;
	}

	static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		UILabel label = Obj(name, parent, active).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName = "", bool active = true)
	{
		UISprite sprite = Obj(name, parent, active).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	// Um botão: NGUI só entrega cliques a objetos com collider
	static T Button<T>(string name, GameObject parent, bool active = true) where T : Component, new()
	{
		GameObject o = Obj(name, parent, active);
		o.AddComponent<Collider>();
		// The new component is returned so callers can set its fields, and they reach the object
		// through its gameObject.
		return o.AddComponent<T>();
	}
}

// Scene wiring, as NGUI's button-activate does in the scene: a click shows the next panel.
public class ShowOnClick : MonoBehaviour
{
	/// <summary>
	/// Options sets both fields, and OnClick needs both to be set.
	/// </summary>
	public GameObject show, hide;

	void OnClick()
	{
		hide.SetActive(false);
		show.SetActive(true);
	}
}
