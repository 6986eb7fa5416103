/*
 * Loads a fixed question scene when clicked, chosen by the questionType set on the component; each
 * enum value maps to one scene name passed to Application.LoadLevel.
 */
using UnityEngine;

public class FakePerguntas : MonoBehaviour {
	
	#region QUESTION TYPE ENUM

	public enum QuestionType {
		Conhecimento,
		Enquete,
		EnqueteResult,
		Evento
	}
	#endregion

	/// <summary>
	/// Defaults to Conhecimento, which loads "8-PerguntaConhecimento".
	/// </summary>
	public QuestionType questionType = QuestionType.Conhecimento;

	private string level;

	#region ON CLICK
	private void OnClick() {
		switch(this.questionType) {
			case QuestionType.Conhecimento : 
				this.level = "8-PerguntaConhecimento";
				break;
			case QuestionType.Enquete : 
				this.level = "11-PerguntaEnquete";
				break;
			case QuestionType.EnqueteResult : 
				this.level = "12-PerguntaEnqueteResultado";
				break;
			case QuestionType.Evento : 
				this.level = "7-PerguntaEvento";
				break;
		}

		Application.LoadLevel(this.level);
	}
	#endregion
}
