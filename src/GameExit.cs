/*
 * Asks for confirmation before quitting the application, opened either by a click or by the Escape
 * key, and keeps the screen from sleeping while it updates.
 */
using UnityEngine;
using SystemMessage;

public class GameExit : PopupManager {
	
	#region UPDATE
	void Update() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Escape is checked every frame, so each press opens the confirm popup again.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			OpenPopUp(PopupMessage.CONFIRM_POPUP_TYPE, PopupMessage.GAME_EXIT_TITLE, PopupMessage.GAME_EXIT_BODY, PopupMessage.CONFIRM_BUTTON, PopupMessage.CANCEL_BUTTON);
		}
	}
	#endregion
	
	private void OnClick() {
		OpenPopUp(PopupMessage.CONFIRM_POPUP_TYPE, PopupMessage.GAME_EXIT_TITLE, PopupMessage.GAME_EXIT_BODY, PopupMessage.CONFIRM_BUTTON, PopupMessage.CANCEL_BUTTON);
	}
	
	protected override void PopUpButton(ButtonManager.AnswerValue answerValue) {
		if(answerValue.Equals(ButtonManager.AnswerValue.Yes)) {
			Application.Quit();
		}
		else {
			if(answerValue.Equals(ButtonManager.AnswerValue.No)) {
				ClosePopup(PopupMessage.CONFIRM_POPUP_TYPE);
			}
		}
	}
}
