/*
 * Fills the match items from the server's match list and opens the score-guess panel for one item.
 * Awake runs FillGameList once, and TabManager.RefreshPanel runs it again. OpenScoreQuestion
 * copies an item's hints and match id into children of scoreQuestion found by name, then shows the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	public GameObject gameList;
	public GameObject scoreQuestion;

	#region AWAKE
	// Preenche os jogos antes do Start de cada GameItemManager
	void Awake() {
		FillGameList();
	}
	#endregion

	#region FILL GAME LIST
	public void FillGameList() {
		Dictionary<string, object> jogos = ServerCom.CallApiPartidas();
		// A failed call returns null, which leaves every item as it was.
		if(null != jogos) {
			List<object> partidas = jogos["partidas"] as List<object>;
			// PlayerPrefs.GetInt returns 0 when the key is absent, so no item matches and none can
			// exit.
			int idMatchWatching = PlayerPrefs.GetInt("IdMatchWatching");

			// Stops at whichever runs out first, the items or the matches. Extra items keep their
			// earlier contents.
			for(int i = 0; (i < gameList.transform.childCount) && (i < partidas.Count); i++) {
				Dictionary<string, object> partida = partidas[i] as Dictionary<string, object>;
				GameItemManager gameItem = gameList.transform.GetChild(i).GetComponent<GameItemManager>();
				string matchDay = partida["dia"].ToString();
				string matchState = partida["status"].ToString();

				gameItem.CleanUp();
				// The JSON parser returns whole numbers as long, so the unboxing cast matches.
				gameItem.idMatch = (long) partida["id"];
				// The info line is the weekday abbreviation, then the day, then the first five
				// characters of "hora", then the stadium.
				gameItem.DefineLabelsGameItem(DateUtil.GetDateOfWeek(matchDay) + " " + matchDay + " - " + partida["hora"].ToString().Substring(0,5) + " " + partida["estadio"], partida["time_A"].ToString(), partida["time_B"].ToString());
				gameItem.DefineSpritesFlagGameItem(partida["time_A"].ToString(), partida["time_B"].ToString());
				gameItem.DefineHint(partida["time_A_palpite"].ToString(), partida["time_B_palpite"].ToString());
				gameItem.canEnter = (bool) partida["entrar"];
				gameItem.canHint = (bool) partida["palpitar"];
				// Exit is allowed only on the match being watched.
				gameItem.canExit = gameItem.idMatch.Equals((long) idMatchWatching);
				// Status "E" marks the current game, and status "F" deactivates the item.
				gameItem.SetCurrentGame("E".Equals(matchState));
				gameItem.ActiveGameItem(!"F".Equals(matchState));
			}
		}
	}
	#endregion

	#region OPEN SCORE QUESTION
	// Abre o palpite da partida do item
	public void OpenScoreQuestion(GameObject gameItem) {
		GameItemManager gameItemManager = gameItem.GetComponent<GameItemManager>();

		scoreQuestion.transform.Find("Label (HintA)").GetComponent<UILabel>().text = gameItemManager.hintTimeA;
		scoreQuestion.transform.Find("Label (HintB)").GetComponent<UILabel>().text = gameItemManager.hintTimeB;
		scoreQuestion.transform.Find("Button (Palpitar)").GetComponent<ScoreboardButton>().idMatch = gameItemManager.idMatch.ToString();
		NGUITools.SetActive(scoreQuestion, true);
	}
	#endregion
}
