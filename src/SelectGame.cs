using UnityEngine;

/// <summary>
/// Any reference to this class is a build error because the Obsolete attribute passes true. The
/// class toggles a game's ball and x icons through a popup.
/// </summary>
[System.Obsolete("Não está mais sendo usada.", true)]
public class SelectGame : ChoiceListener {

	void Start () { 
		base.Start();
		Init();
	}

	private void Init() {}

  void OnClick() {
    popupDisplay.SetActive(true);
  }

	public override void ChoiceActionEvent (int actionEvent)
	{
		// 0 only closes the popup, 1 also shows the ball icon and hides the x icon, and other
		// values are ignored.
		if (actionEvent >= 0 && actionEvent <= 1)
		{
			if (0 == actionEvent)
			{
				popupDisplay.SetActive(false);
			}
			else
			{
				this.transform.Find ("Sprite (ball-icon)").gameObject.SetActive (true);
				this.transform.Find ("Sprite (x-icon)").gameObject.SetActive (false);
				popupDisplay.SetActive (false);
			}
		}
	}	

	public void LeaveGame (int actionEvent) {
		if (actionEvent >= 0 && actionEvent <= 1)
		{
			// 1 shows the x icon, the reverse of ChoiceActionEvent.
			if (1 == actionEvent)
			{
				this.transform.Find("Sprite (x-icon)").gameObject.SetActive(true);
				this.transform.Find("Sprite (ball-icon)").gameObject.SetActive(false);
			}
			popupDisplay.SetActive(false);
		}
	}
}
