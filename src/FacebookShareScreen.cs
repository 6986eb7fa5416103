/*
 * Captures the screen on click, asks the user to confirm sharing it, and posts the PNG with a
 * fixed message to the user's Facebook photos. Three flags gate the post: ssReadyToPost is set
 * once the image is encoded, userConfirmou by a Yes answer, and faceReadyToPost once Facebook
 * reports a logged-in user. Each of these paths calls PostScreenShot, so whichever finishes last
 * sends the request. Every outcome (cancel, success or error) ends in finalFunction, which shows
 * one result alert and resets the per-share flags.
 */
using UnityEngine;
using System.Collections;
using SystemMessage;
using Facebook;

public class FacebookShareScreen : PopupManager {
	
	/// <summary>
	/// Set by finalFunction so that only one result alert is shown per share; OnClick clears it
	/// before the next attempt.
	/// </summary>
	public bool finalCalled = false;
	public bool userCancelou = false;
	public bool userConfirmou = false;
	/// <summary>
	/// Keeps OnClick from starting a second capture; it is cleared by a No answer or by
	/// finalFunction.
	/// </summary>
	public bool takingScreenShot = false;
	public bool ssReadyToPost = false;
	/// <summary>
	/// finalFunction does not reset this, so after one successful login later confirmations skip
	/// FB.Init and post directly.
	/// </summary>
	public bool faceReadyToPost = false;
	public byte[] screenshot;
	
	private string curretPopUpCalled;
	
	private void Start() {
		base.Start();
	}
	
	#region INTERACTIONS
	private void OnClick() {
		if(!takingScreenShot) {
			finalCalled = false;
			takingScreenShot = true;
			StartCoroutine(TakeScreenshot());
		}
	}
	#endregion
	
	#region TAKE SCREENSHOT
	private IEnumerator TakeScreenshot() {
		// ReadPixels has to run after the frame has finished rendering, so the capture waits for
		// the end of the frame.
		yield return new WaitForEndOfFrame();
		
		// create the Texture2D form current screen
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		// read current screen
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		
		// Abre Pop UP
		this.curretPopUpCalled = "confirm";
		// The popup opens after ReadPixels has already read the screen, so it does not appear in
		// the captured image.
		OpenPopUp(PopupMessage.CONFIRM_POPUP_TYPE, PopupMessage.SHARE_SCREEN_TITLE, PopupMessage.SHARE_SCREEN_BODY, PopupMessage.CONFIRM_BUTTON, PopupMessage.CANCEL_BUTTON);
		OpenPopUp(PopupMessage.CONFIRM_POPUP_TYPE, PopupMessage.SHARE_SCREEN_TITLE, PopupMessage.SHARE_SCREEN_BODY, PopupMessage.CONFIRM_BUTTON, PopupMessage.CANCEL_BUTTON);
		
		// apply
		tex.Apply();
		
		// convert texture to ss
		this.screenshot = tex.EncodeToPNG();
		
		// enviar screenshot
		this.ssReadyToPost = true;
		// If the user has already answered Yes and Facebook is ready, this call sends the post;
		// otherwise the later Yes answer or login callback sends it.
		this.PostScreenShot();
	}
	#endregion
	
	#region POP UP BUTTON ANSWER
	protected override void PopUpButton(ButtonManager.AnswerValue answerValue) {
		if(answerValue.Equals(ButtonManager.AnswerValue.Yes)) {
			switch(this.curretPopUpCalled) {
				case "confirm" :
					OpenPopUp(PopupMessage.LOADING_POPUP_TYPE, null, null, null, null);
					
					this.userConfirmou = true;
					// The first confirmation initializes Facebook and continues in InitCallBack;
					// once Facebook is ready, a confirmation posts right away.
					if(!faceReadyToPost) {
						FB.Init(this.InitCallBack);
					}
					else {
						this.PostScreenShot();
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
				// A cancel shows the cancelled alert (code 011) only when the image and Facebook
				// are both ready; otherwise no alert appears and the other flags keep their
				// values.
				this.userCancelou = true;
				this.takingScreenShot = false;
				this.PostScreenShot();
			}
		}
	}
	#endregion
	
	#region FINAL FUNCTION
	private void finalFunction(int status, string text, string codigo = "")
	{
		if(!finalCalled) {
			finalCalled = true;
			string tituloPopUp = "Erro!";
			// Status 0 gives the cancelled title, 1 the success title, and any other value keeps
			// the error title; a non-empty code is appended, e.g. status -1 with code "051" gives
			// "Erro! (051)".
			switch(status) {
				case 0 : tituloPopUp = "Cancelado!"; break;
				case 1 : tituloPopUp = "Sucesso!"; break;
			}
			
			// close loading
			ClosePopup(PopupMessage.LOADING_POPUP_TYPE);
			
			// abrir alert
			this.curretPopUpCalled = "alert";
			if(string.Empty.Equals(codigo)) {
				OpenPopUp(PopupMessage.ALERT_POPUP_TYPE, tituloPopUp, text, PopupMessage.OK_BUTTON, null);
			}
			else {
				OpenPopUp(PopupMessage.ALERT_POPUP_TYPE, tituloPopUp + " (" + codigo + ")", text, PopupMessage.OK_BUTTON, null);
			}
			
			// reset
			this.screenshot = null;
			this.ssReadyToPost = false;
			this.userCancelou = false;
			this.userConfirmou = false;
			this.takingScreenShot = false;
		}
	}
	#endregion
	
	private void PostScreenShot() {
		if(userConfirmou && faceReadyToPost && ssReadyToPost) {
			WWWForm postParams = new WWWForm();
			postParams.AddBinaryData("image", this.screenshot, "bolada_mix.png");
			postParams.AddField("message", "#BoladaMix\nSeu bolão interativo.\nhttp://www.app.example");
			
			// PostCallBack receives the result and turns it into a success alert or an error
			// alert.
			FB.API("me/photos", Facebook.HttpMethod.POST, this.PostCallBack, postParams);
		}
		else {
			if(userCancelou && faceReadyToPost && ssReadyToPost) {
				this.finalFunction(0, "Envio de imagem para\no facebook cancelado!", "011");
			}
		}
	}
	
	private void InitCallBack() {
		if (FB.IsLoggedIn) {
			this.faceReadyToPost = true;
			this.PostScreenShot();
		} else {
			// When no user is logged in after init, the login dialog asks for these permissions
			// and the flow continues in LoginCallBack.
			FB.Login("user_birthday,user_friends,user_hometown,user_interests,user_location,email,publish_actions", this.LoginCallBack);
		}
	}
	
	private void LoginCallBack(FBResult result) {
		if(result.Error != null) {
			this.finalFunction(-1, "Ocorreu um erro ao fazer login:\n" + result.Error, "051");
		}
		else {
			if(FB.IsLoggedIn) {
				this.faceReadyToPost = true;
				this.PostScreenShot();
			}
			else {
				// Login returned no error, yet no user is logged in; the alert text allows for
				// either a cancelled login or a connection problem.
				this.finalFunction(-1, "Nao foi possivel fazer o login,\ncaso voce nao tenha cancelado,\npor favor verifique a conexao com a internet!", "050");
			}
		}
	}
	
	private void PostCallBack(FBResult resultado) {
		if(resultado.Error != null) {
			this.finalFunction(-1, "Ocorreu um erro ao fazer o post:\nVerifique sua conexao com a internet!", "020");
		}
		else {
			this.finalFunction(1, "A tela foi postada com sucesso!");
		}
	}
}
