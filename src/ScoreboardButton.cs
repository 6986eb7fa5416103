/*
 * Drives one button of a score-guess panel. More and Less step a team's score label up or down.
 * Confirmar sends both team scores for idMatch through ServerCom and then refreshes the tab panel.
 * A "?" label means no score has been entered yet, and clicking it sets the label to "0".
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreboardButton : PopupManager {

	//DEFINICAO DAS ACOES RELACIONADAS A FUNCAO DE CADA BOTAO
	public enum ButtonFunction{
		More, 
		Less, 
		Confirmar
	}

	public UILabel scoreboardLabel;
	public UILabel scoreboardLabelTimeA, scoreboardLabelTimeB;
	public ButtonFunction buttonFunction;
	public TabManager tabManager;
	
	public string labelContent;
	private int newValue;
	public string idMatch { get; set; }

	// Use this for initialization
	void Start () {
		// Starta metodo da classe pai, PopupManager
		base.Start();

		if (ButtonFunction.More == buttonFunction || ButtonFunction.Less == buttonFunction) {
			labelContent = scoreboardLabel.text;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (ButtonFunction.More == buttonFunction || ButtonFunction.Less == buttonFunction) {
			// The copy is refreshed every frame, not only in Start, because the label also changes
			// through other buttons' clicks.
			labelContent = scoreboardLabel.text;
		}
	}

	void OnClick () { 
		// Confirmar buttons never refresh labelContent, so for them this check uses the Inspector
		// value.
		if ("?" != labelContent) {
			switch (buttonFunction) {
			case ButtonFunction.More:
				newValue = int.Parse(labelContent);
				scoreboardLabel.text=(newValue+1)+"";
				break;
			case ButtonFunction.Less:
				// This string check keeps the score from going below 0. int.Parse throws on any
				// other non-numeric text.
				if ("0" != labelContent) {
					newValue = int.Parse(labelContent);
					scoreboardLabel.text=(newValue-1)+"";
				}
				break;
      case ButtonFunction.Confirmar:
        if ( !scoreboardLabelTimeA.text.Equals("?") && !scoreboardLabelTimeB.text.Equals("?") ) {
          // All of this happens in one click handler, and the loading popup closes only after
          // SendMatchHint has returned the server's dictionary.
          OpenPopUp(SystemMessage.PopupMessage.LOADING_POPUP_TYPE, null, null, null, null);
          transform.parent.gameObject.SetActive(false);
          SendMatchHint(this.idMatch, scoreboardLabelTimeA.text, scoreboardLabelTimeB.text);
          tabManager.RefreshPanel(1);
          ClosePopup(SystemMessage.PopupMessage.LOADING_POPUP_TYPE);
        } else {
          OpenPopUp(
            SystemMessage.PopupMessage.ALERT_POPUP_TYPE, SystemMessage.PopupMessage.SCORE_QUESTION_POPUP_TITLE,
            SystemMessage.PopupMessage.SCORE_QUESTION_POPUP_BODY, SystemMessage.PopupMessage.OK_BUTTON, null
          );
        }
        break;
			}
		} else {
			scoreboardLabel.text = "0";
		}
	}

	private void SendMatchHint(string idpartida, string timeApalpite, string timeBpalpite) {

   Dictionary<string, object> hint = ServerCom.CallApiPalpitar(idpartida, timeApalpite, timeBpalpite);

   string status = hint["status"] as string;

	}

	protected override void PopUpButton (ButtonManager.AnswerValue answerValue)
	{
		// Only a Yes answer closes the alert; any other answer leaves it open.
		if(answerValue.Equals(ButtonManager.AnswerValue.Yes))
		{
			ClosePopup(SystemMessage.PopupMessage.ALERT_POPUP_TYPE);
		}
	}
}
