using UnityEngine;

// Base de SelectGame, que não está mais sendo usada.
public abstract class ChoiceListener : MonoBehaviour {

	public GameObject popupDisplay;

	public void Start() {
	}

	public abstract void ChoiceActionEvent(int actionEvent);
}
