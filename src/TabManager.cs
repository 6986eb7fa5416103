/*
 * Only panel 1 does anything: it refills the match list and, if a watched match id is set, loads
 * that match's friend bets. Any other panel number does nothing.
 */
using UnityEngine;

public class TabManager : MonoBehaviour {

	public GameManager gameManager;
	public FriendManager friendManager;

	#region REFRESH PANEL
	// Painel 1: jogos e palpites dos amigos na partida assistida
	public void RefreshPanel(int panel) {
		switch(panel) {
			case 1 :
				gameManager.FillGameList();

				int idMatchWatching = PlayerPrefs.GetInt("IdMatchWatching");
				if(0 != idMatchWatching) {
					friendManager.FillCurrentGame(idMatchWatching);
				}
				break;
		}
	}
	#endregion
}
