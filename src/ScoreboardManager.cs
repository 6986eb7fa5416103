/*
 * Fills in and shows a panel for one game from a dictionary of game fields: team flags, current
 * scores, the player's points and the remaining bet balls. ShowScoreboard activates the panel,
 * parses the values and passes the chance count to UpdateBetBall.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreboardManager : MonoBehaviour {

	public ScoreboardManager (){
	}

	public void ShowScoreboard (Dictionary<string ,object> gameInfo)
	{
		this.EnableScoreBoard (true);
		// Carrega dados do jogo selecionado
		int idGame = int.Parse (gameInfo ["id"].ToString());
		string countryNameA = gameInfo ["time_A_pais"] as string;
		string countryNameB = gameInfo ["time_B_pais"] as string;
		// Calling ToString before int.Parse accepts either a JSON number or a numeric string. A
		// missing key throws KeyNotFoundException.
		int scoreTeamA = int.Parse (gameInfo ["time_A_placar"].ToString());
		int scoreTeamB = int.Parse (gameInfo ["time_B_placar"].ToString());
		// "pontos" must be a JSON string; a number gives null here.
		string currentScoringAward = gameInfo ["pontos"] as string;
		int betBall = int.Parse (gameInfo ["chances"].ToString());

		// Seta os valores que serão exibidos
		Transform currentGameScore = this.gameObject.transform.Find("CurrentGameScore");
		// The sprite name is "flag-" plus the lowercased country, so "Chile" selects "flag-chile".
		// A null country throws here.
		currentGameScore.Find ("Sprite (FlagTeamA)").GetComponent<UISprite>().spriteName = "flag-" + countryNameA.ToLower();
		currentGameScore.Find ("Sprite (FlagTeamB)").GetComponent<UISprite>().spriteName = "flag-" + countryNameB.ToLower();
		currentGameScore.Find ("Label (ScoreTeamA)").GetComponent<UILabel>().text = scoreTeamA + "";
		currentGameScore.Find ("Label (ScoreTeamB)").GetComponent<UILabel>().text = scoreTeamB + "";

		//Seta pontuação do jogador conforme os dados da API
		this.gameObject.transform.Find ("Label (Current score)").GetComponent<UILabel>().text = "[1FB864]" + currentScoringAward + "[-]";

		//Atualiza as bolas disponíveis
		UpdateBetBall(betBall);
	}

	private void UpdateBetBall (int chances)
	{

		Transform currentBetBallsRoot = this.gameObject.transform.Find("BetBallsRoot");
		for (int i = currentBetBallsRoot.childCount - 1; i >= 0; i--) {
			Transform currentBetBall = currentBetBallsRoot.GetChild(i);
			// With 10 children and 3 chances, children 0 to 6 are disabled (i + 1 <= 7) and 7 to 9
			// are active. With 0 chances all are disabled, and with chances at or above childCount
			// all are active.
			if (i+1 <= currentBetBallsRoot.childCount - chances) {
				currentBetBall.GetComponent<UISprite>().spriteName = "ball-disable-icon";
			}
			else
				currentBetBall.GetComponent<UISprite>().spriteName = "ball-icon";
		}
	}

	public void EnableScoreBoard (bool enable)
	{

		this.gameObject.SetActive (enable);
	}
}
