/*
 * Manages one match item in a game list, letting the user choose the match to follow and open a
 * score hint for it. The chosen match is kept in PlayerPrefs under "IdMatchWatching", where 0
 * means none. A click asks for confirmation to enter or leave, and PopUpButton turns a Yes into
 * SelectGame, which reports the choice to the server and updates the icon, the list and the match
 * updates. Other code fills the item through the Define methods and resets it with CleanUp.
 */
using UnityEngine;
using System.Collections.Generic;
using SystemMessage;

public class GameItemManager : PopupManager {

	public long idMatch;
	
	public GameManager gameManagerScript;
	private GameObject parent;
	private GameObject currentGameList;
	
	private string curretPopUpCalled;
	private string confirmType;
	
	/// <summary>
	/// OnClick checks canEnter before canHint; canExit becomes true only after this item has been
	/// selected.
	/// </summary>
	public bool canHint {set;get;}
	public bool canEnter {set;get;}
	public bool canExit {set;get;}
	
	/// <summary>
	/// Shown as "?" until DefineHint receives both values.
	/// </summary>
	public string hintTimeA = "?";
	public string hintTimeB = "?";

	// Use this for initialization
	void Start () {
		if(null == this.parent) {
			this.parent = GameObject.Find("GameArea");
		}

		base.Start();

		// On start, an item whose id matches the stored choice is selected again, which repeats
		// the server call.
		if(this.idMatch.Equals((long)PlayerPrefs.GetInt("IdMatchWatching"))) {
			this.SelectGame(true);
		}
	}

	public void OnClick() {
		if( canEnter ){
			int idMatchWatching = PlayerPrefs.GetInt("IdMatchWatching");

			// Leaving is offered only when a match is already followed and this item allows exit;
			// if another match is followed and canExit is false, the click does nothing.
			if(0 != idMatchWatching && canExit) {
				//acionar mensagem de confirmação de saída do jogo
				this.curretPopUpCalled = "confirm";
				this.confirmType = "gameExit";
				OpenPopUp(PopupMessage.CONFIRM_POPUP_TYPE, PopupMessage.UNSELECT_GAME_TITLE, PopupMessage.UNSELECT_GAME_BODY, PopupMessage.CONFIRM_BUTTON, PopupMessage.CANCEL_BUTTON);
			}
			//se o usuário quiser entrar no jogo atual, acionar mensagem de confirmação
			else if (0 == idMatchWatching) {
				this.curretPopUpCalled = "confirm";
				this.confirmType = "gameEnter";
				OpenPopUp(PopupMessage.CONFIRM_POPUP_TYPE, PopupMessage.SELECT_GAME_TITLE, PopupMessage.SELECT_GAME_BODY, PopupMessage.CONFIRM_BUTTON, PopupMessage.CANCEL_BUTTON);
			}
		}
		else if(canHint) {
			gameManagerScript.OpenScoreQuestion(this.gameObject);
		}
	}
	#region POP UP BUTTON ANSWER
	protected override void PopUpButton(ButtonManager.AnswerValue answerValue) {
		if(answerValue.Equals(ButtonManager.AnswerValue.Yes)) {
			switch(this.curretPopUpCalled) {
				case "confirm" :
					switch(this.confirmType) {
						case "gameExit" : 
							this.SelectGame(false);
							break;
						case "gameEnter" :
							// When hints are allowed, the score question opens before the
							// selection is sent to the server.
							if(this.canHint) {
								this.gameManagerScript.OpenScoreQuestion(this.gameObject);
							}
							this.SelectGame(true);
							break;
					}
					
					ClosePopup(PopupMessage.CONFIRM_POPUP_TYPE);
					break;
				case "alert" :
					ClosePopup(PopupMessage.ALERT_POPUP_TYPE);
					break;
			}
		}
		else {
			if(answerValue.Equals(ButtonManager.AnswerValue.No)) {
				ClosePopup(PopupMessage.CONFIRM_POPUP_TYPE);
			}
		}
	}
	#endregion
	
	public void SelectGame(bool selectGame) {
		Dictionary<string, object> play;
		
		if(selectGame) {
			play = ServerCom.SendMatchUserChose(idMatch, "C");
			
			// A null server answer leaves the stored choice and the icon unchanged, but the
			// confirm popup is still closed.
			if (null != play) {
				string result = play["status"] as string;
				
				PlayerPrefs.SetInt("IdMatchWatching", (int)idMatch);
				canExit = true;
				this.gameObject.transform.Find("Sprite (Match Maker)").GetComponent<UISprite>().spriteName = "ball-icon";
				
				this.currentGameList = this.transform.parent.gameObject;
				
				// With exactly four items and this one last, the first item is hidden and the grid
				// repositioned; leaving the match shows that item again.
				if((4 == currentGameList.transform.childCount) && this.idMatch.Equals(currentGameList.transform.GetChild(3).GetComponent<GameItemManager>().idMatch)) {
					this.currentGameList.transform.GetChild(0).gameObject.SetActive(false);
					this.currentGameList.GetComponent<UIGrid>().repositionNow = true;
				}
				
				MatchUpdateManager.StartMatch(true);
			}
			ClosePopup(PopupMessage.CONFIRM_POPUP_TYPE);
		}
		else {
			play = ServerCom.SendMatchUserChose(idMatch, "D");
			
			if (null != play) {
				canExit = false;
				canEnter = true;
				canHint = true;
				
				PlayerPrefs.SetInt("IdMatchWatching", 0);
				
				MatchUpdateManager.StartMatch(false);
				this.gameObject.transform.Find("Sprite (Match Maker)").GetComponent<UISprite>().spriteName = "x-icon";
				
				this.currentGameList = this.transform.parent.gameObject;
				
				if((4 == currentGameList.transform.childCount) && this.idMatch.Equals(currentGameList.transform.GetChild(3).GetComponent<GameItemManager>().idMatch)) {
					this.currentGameList.transform.GetChild(0).gameObject.SetActive(true);
					this.currentGameList.GetComponent<UIGrid>().repositionNow = true;
				}
			}
		}
	}

	
	public void DefineLabelsGameItem(string info, string timeA, string timeB) {
		this.transform.Find("Label (TimeA)").GetComponent<UILabel>().text = timeA;
		this.transform.Find("Label (TimeB)").GetComponent<UILabel>().text = timeB;
		this.transform.Find("Label (Informações partida)").GetComponent<UILabel>().text = info;
	}

	public void DefineSpritesFlagGameItem(string spriteTimeA, string spriteTimeB) {
		this.transform.Find("Sprite (FlagA)").GetComponent<UISprite>().spriteName = "flag-" + spriteTimeA.ToLower();
		this.transform.Find("Sprite (FlagB)").GetComponent<UISprite>().spriteName = "flag-" + spriteTimeB.ToLower();
	}

	public void DefineHint(string hintTimeA, string hintTimeB) {
		// Empty or null values keep the previous hints, so the item never shows only one side of a
		// hint.
		if(!string.IsNullOrEmpty(hintTimeA) && !string.IsNullOrEmpty(hintTimeB)) {
			this.hintTimeA = hintTimeA;
			this.hintTimeB = hintTimeB;
		}
	}
	
	public void SetCurrentGame(bool currentGame) {
		NGUITools.SetActive(this.transform.Find("Sprite (current-game)").gameObject, currentGame);	
	}

	public void ActiveGameItem(bool active) {
		// Disabling the collider stops clicks on the item, and the overlay is shown only while the
		// item is inactive.
		this.gameObject.collider.enabled = active;
		NGUITools.SetActive(this.transform.Find("Sprite (foreground-overlay)").gameObject, !active);
	}

	public void CleanUp() {
		// canExit is not cleared here; only SelectGame(false) resets it.
		this.idMatch = 0;
		this.hintTimeA = "?";
		this.hintTimeB = "?";
		
		this.canHint = false;
		this.canEnter = false;
		
		this.DefineLabelsGameItem(string.Empty, string.Empty, string.Empty);
		this.DefineSpritesFlagGameItem(string.Empty, string.Empty);
		this.SetCurrentGame(false);
	}
}
