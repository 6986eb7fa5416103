using UnityEngine;

public class ButtonManager : MonoBehaviour {

	public enum AnswerValue { Yes, No };

	public AnswerValue answerValue;
	public GameObject obj;

	#region ON CLICK
	// Entrega a resposta do botão ao script que abriu o pop up (PopupManager.PopUpButton)
	private void OnClick() {
		obj.SendMessage("PopUpButton", answerValue);
	}
	#endregion
}
