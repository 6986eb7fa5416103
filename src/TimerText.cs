/*
 * Counts seconds down in the object's UILabel, one per second, until zero or until stopTimer is
 * set. Whole seconds are shown by truncation.
 */
using UnityEngine;
using System.Collections;

public class TimerText : MonoBehaviour {

	public float seconds;
	public bool stopTimer = false;

	#region TIMER
	// Mostra os segundos restantes e conta até 0, um por segundo
	private IEnumerator Timer() {
		UILabel label = this.GetComponent<UILabel>();

		while(!stopTimer && seconds > 0) {
			label.text = ((int)seconds).ToString();
			yield return new WaitForSeconds(1);

			if(!stopTimer) {
				// Worked example: starting at 3, it shows 3, then 2, then 1. From 1 it goes to 0
				// because 1 is not above 1. The loop then ends, and the final line shows 0. Once
				// stopped, the count freezes.
				seconds = (seconds > 1) ? seconds - 1 : 0;
			}
		}
		label.text = ((int)seconds).ToString();
	}
	#endregion
}
