/*
 * Holds only a stop flag that other code sets.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	public bool stopTimer = false;
}
