/*
 * Counts each wall reaching this trigger, shows the score, raises the saved high score when
 * passed, and sends the wall Kill.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnClearObs : MonoBehaviour {

	public int score;
	public Text scoreText;

	public void resetScore () {
		score = 0;
	}

	// a wall got past the player
	void OnTriggerEnter2D (Collider2D wall) {
		score++;
		scoreText.text = "Score: " + score;
		if (score > PlayerPrefs.GetInt ("highScore")) {
			PlayerPrefs.SetInt ("highScore", score);
		}
		wall.SendMessageUpwards ("Kill");
	}
}
