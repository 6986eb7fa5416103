/*
 * Shows the saved player score and which of ten bet balls are still available, both read from
 * PlayerPrefs when the component starts. Both update methods are public so other code can refresh
 * the display after changing those keys.
 */
using UnityEngine;

public class Scoreboard : MonoBehaviour {

	public UILabel currentScoreLabel;
	public GameObject betBallsRoot;

	// Use this for initialization
	void Start () {
	  UpdateCurrentScore();
		UpdateBetBallsRoot();
	}

  public void UpdateCurrentScore() {
    // PlayerPrefs.GetInt returns 0 for a missing key. The score is wrapped in an NGUI color tag,
    // which the trailing [-] closes.
    currentScoreLabel.text = "[1FB864]"+PlayerPrefs.GetInt("PlayerScore")+"[-]";
  }

	public void UpdateBetBallsRoot(){
		int betBallsAvailable = PlayerPrefs.GetInt("BetBallsAvailable");
    int i = 0;
    // With 3 balls available, children 0 to 6 get the disabled icon and 7 to 9 the active one. The
    // root needs at least 10 children. A count above 10 skips this loop, so all ten show as
    // active.
    for (; i < 10 - betBallsAvailable; i++){

      GameObject currentChild = betBallsRoot.transform.GetChild(i).gameObject;
      currentChild.GetComponent<UISprite>().spriteName = "ball-disable-icon";

    }
		for (int j = i; j < 10; j++){
			GameObject currentChild = betBallsRoot.transform.GetChild(j).gameObject;
      currentChild.GetComponent<UISprite>().spriteName = "ball-icon";
		}
	}
}
