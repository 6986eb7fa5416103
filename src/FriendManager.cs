/*
 * Shows the friends' predictions for one match: the match header is filled from a server call,
 * then each friend's entry is written into a pool of pre-created list items. Start must run first,
 * since it builds the pool of 100 inactive items under rankingFriendsList. FillCurrentGame fetches
 * the data and hands the friend list to processFriendBolao, which clears the pool, fills items
 * from index 0 and starts CallListUser. That coroutine walks the active items one per second and
 * starts FillProfileImage for each, which loads profile pictures through the TextureManager cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class FriendManager : MonoBehaviour {

	List<GameObject> friendItemsPool;
	/// <summary>
	/// Sets the upper bound on friends that can be shown; processFriendBolao fills nothing when the
	/// list is longer than this.
	/// </summary>
	int poolSize = 100;

	public GameObject friendItem;
	public GameObject tabInterna;
	public GameObject uiPanelPartida;
	public GameObject parentUIPanel;
	public GameObject rankingFriendsList;

	#region FILL PROFILE IMAGE
	IEnumerator FillProfileImage (GameObject friendItem, string fbId) {
		
		// After the one-second wait, an item that was deactivated in the meantime, e.g. by
		// CleanUpGameItems, gets no picture.
		yield return new WaitForSeconds (1);
		
		if (friendItem.activeSelf) {

			Texture2D picture = null;

			// A cached picture is reused; on a miss the picture is fetched from the server and
			// added to the cache under the Facebook id.
			picture = TextureManager.GetProfilePictureByProfileId(fbId);
			if(null == picture) {
				picture = ServerCom.GetFacebookProfilePicture(fbId);
				TextureManager.AddProfilePicture(fbId, picture);
			}

			// atribui foto fb
			friendItem.transform.Find ("Sprite (default-photo-dark-green-background-icon)").GetComponent<UITexture>().mainTexture = picture;
		}		
	}
	#endregion
	
	#region CALL LIST USER
	IEnumerator CallListUser() {
		
		yield return new WaitForSeconds(1);
		
		int i = 0;
		// Stops at the first inactive child, which ends the walk after the filled items as long as
		// the child order matches the pool order.
		while (i < rankingFriendsList.transform.childCount) {
			GameObject friendItemFound = rankingFriendsList.transform.GetChild(i).gameObject;
			
			if (!friendItemFound.activeSelf) {
				break;
			}
			
			StartCoroutine (FillProfileImage(friendItemFound, friendItemFound.transform.Find ("Label (FacebookID)").GetComponent<UILabel>().text));
			// Waiting a second between items spreads the picture requests out instead of starting
			// them all at once.
			yield return new WaitForSeconds(1);
			i++;
		}
	}	
	#endregion

	#region START

	// Use this for initialization
	public void Start () {
		friendItemsPool = new List<GameObject>();
		for(int i = 0 ; i < poolSize ; i++){
			// Each pooled item is a child of rankingFriendsList, so the UIGrid lays the items out
			// once they are activated.
			GameObject tmp = NGUITools.AddChild(rankingFriendsList, friendItem);
			NGUITools.SetActive(tmp, false);
			friendItemsPool.Add(tmp);
		}
	}
	#endregion

	#region FILL CURRENT GAME
	public void FillCurrentGame(int currentGameId) {		
		Dictionary<string, object> userRankFriends = ServerCom.CallApiAmigosPartida(currentGameId.ToString ());
		// A null response leaves both the match panel and the friend list unchanged.
		if (null != userRankFriends) {
			Dictionary<string, object> partida = userRankFriends["partida"] as Dictionary<string, object>;
			
			// INFORMACOES DA PARTIDA
			long matchId = (long) partida["id"];
			string matchState = partida["status"].ToString();
			string teamA = partida["time_A"].ToString();
			string teamB = partida["time_B"].ToString();
			string resultA = partida["time_A_placar"].ToString();
			string resultB = partida["time_B_placar"].ToString();
			string matchDay = partida["dia"].ToString();
			string matchHour = partida["hora"].ToString();
			string matchStadium = partida["estadio"].ToString();
			
			GameObject finishedGameIcon = uiPanelPartida.transform.Find("FinishedGame").gameObject;
			Transform textInformations = finishedGameIcon.transform.Find("Label (Informações partida)");
			Transform textResultA = finishedGameIcon.transform.Find("Label (ResultA)");
			Transform textResultB = finishedGameIcon.transform.Find("Label (ResultB)");
			Transform textTeamA = finishedGameIcon.transform.Find("Label (TimeA)");
			Transform textTeamB = finishedGameIcon.transform.Find("Label (TimeB)");
			Transform teamAFlag = finishedGameIcon.transform.Find("Sprite (FlagA)");
			Transform teamBFlag = finishedGameIcon.transform.Find("Sprite (FlagB)");

			
			// The hour must have at least five characters, e.g. "16:00:00" is shown as "16:00";
			// DateUtil supplies the weekday placed in front of the day.
			textInformations.GetComponent<UILabel>().text = DateUtil.GetDateOfWeek(matchDay) + " " + matchDay + " - " + matchHour.Substring(0,5) + " " + matchStadium;
			textTeamA.GetComponent<UILabel>().text = teamA;
			textTeamB.GetComponent<UILabel>().text = teamB;
			textResultA.GetComponent<UILabel>().text = resultA;
			textResultB.GetComponent<UILabel>().text = resultB;
			//it is used lower(), because of the Texture can be a Space and lower-case letters
			teamAFlag.GetComponent<UISprite>().spriteName = "flag-" + teamA.ToLower();
			teamBFlag.GetComponent<UISprite>().spriteName = "flag-" + teamB.ToLower();
			
			List<object> friendsBolao = userRankFriends["bolao"] as List<object>;
			// The final score is built in the same "A x B" form as the hints, so
			// processFriendBolao can compare them as strings.
			string finalScore = resultA + " x " + resultB;
			processFriendBolao(friendsBolao, matchState, finalScore);
		}
	}
	#endregion
	
	#region PROCESS FRIEND BOLAO
	private void processFriendBolao(List<object> friendsBolao, string gameStatus, string matchScore) {
		CleanUpGameItems();
		
		if((null != friendsBolao) && (null != friendItemsPool)) {		
			// Because of the count check, a list longer than the pool fills no items at all rather
			// than the first 100.
			for(int i = 0; (i < friendsBolao.Count) && (friendsBolao.Count <= friendItemsPool.Count); i++) {
				Dictionary<string, object> friendBolao = (Dictionary<string, object>)friendsBolao[i];
				
				string fbId = friendBolao["fb_id"].ToString();
				//o nome do amigo estava divido em nome e sobrenome e só pegamos o primeiro e o último para garantir nome e sobrenome na tela
				string playerName = friendBolao["nome"].ToString();
				bool marker = (bool)friendBolao["destacar"];
				string hintTimeA = friendBolao["time_A_palpite"].ToString();
				string hintTimeB = friendBolao["time_B_palpite"].ToString();
				string points = friendBolao["pontosTotais"].ToString();
				string remainingHint = friendBolao["bolasRestantes"].ToString();
				bool abandoned = (bool)friendBolao["abandonado"];
				bool watching = (bool)friendBolao["assistindo"];
					
				GameObject friendItem = friendItemsPool[i];
				
				string[] arrayPlayerName = playerName.Split(' ');
				
				// For example, "Ana Maria Souza" is shown as "Ana Souza"; a single-word name
				// appears twice, as "Ana Ana".
				friendItem.transform.Find ("Label (Name player)").GetComponent<UILabel>().text = arrayPlayerName[0] + " " + arrayPlayerName[arrayPlayerName.Length - 1];
				
				// se o jogo tiver finalizado, exibe os pontos
				friendItem.transform.Find("Label (Points)").GetComponent<UILabel>().text = "F".Equals(gameStatus) ? points : !"-1".Equals(hintTimeA) && !"-1".Equals(hintTimeB) ? hintTimeA + " x " + hintTimeB : string.Empty;
				// Filled only for a finished match with both hint values set; a hint equal to the
				// final score, e.g. "2 x 1" against "2 x 1", is wrapped in an NGUI color tag.
				friendItem.transform.Find("Label (Hint)").GetComponent<UILabel>().text = "F".Equals(gameStatus) && !"-1".Equals(hintTimeA) && !"-1".Equals(hintTimeB) ? matchScore.Equals(hintTimeA + " x " + hintTimeB) ? "[F0C514]" + hintTimeA + " x " + hintTimeB + "[-]" : hintTimeA + " x " + hintTimeB : string.Empty;
				// The position comes from the list order, e.g. index 0 shows 1, and it appears
				// only for a finished match.
				friendItem.transform.Find("Label (Position)").GetComponent<UILabel>().text = ("F".Equals(gameStatus)) ? (i + 1).ToString() : string.Empty;
				
				// id -> fb_id
				friendItem.transform.Find("Label (FacebookID)").GetComponent<UILabel>().text = fbId;
				// Row backgrounds alternate by index, so even and odd rows get different sprites.
				friendItem.GetComponent<UISprite>().spriteName = (i % 2 == 0) ? "square-dark-green" : "square-medium-green";
				friendItem.transform.Find ("Sprite (User Marker)").GetComponent<UISprite>().gameObject.SetActive(marker);
				
				friendItem.SetActive(true);
			}
			
			// This is required to ensure the List are formatted correctly
			rankingFriendsList.GetComponent<UIGrid>().repositionNow = true;
			
			StartCoroutine(CallListUser());
		}
	}
	#endregion
	
	#region CLEAN UP GAME ITEMS
	private void CleanUpGameItems() {
		if(null != friendItemsPool) {
			for(int i = 0; i < friendItemsPool.Count; i++) {
				GameObject aGameItem = friendItemsPool[i];
				// Only active items are cleared; inactive ones have either been cleared already or
				// were never filled.
				if(aGameItem.activeSelf) {
					aGameItem.transform.Find ("Label (Name player)").GetComponent<UILabel>().text = string.Empty;
					aGameItem.transform.Find("Label (Points)").GetComponent<UILabel>().text = string.Empty;
					aGameItem.transform.Find("Label (Hint)").GetComponent<UILabel>().text = string.Empty;
					aGameItem.transform.Find("Label (Position)").GetComponent<UILabel>().text = string.Empty;
					aGameItem.transform.Find ("Sprite (default-photo-dark-green-background-icon)").GetComponent<UITexture>().mainTexture = null;
					aGameItem.SetActive(false);
				}
			}
		}
	}
	#endregion
}
