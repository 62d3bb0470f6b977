using UnityEngine;

public class PlayerController : MonoBehaviour {

	public enum playerStates { fall, jump, death, resurrect }
	public static event System.Action<playerStates> onStateChange;

	// a tap on the screen makes the player jump
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			onStateChange?.Invoke (playerStates.jump);
		}
	}
}
