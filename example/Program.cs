// Example: the engine's part. Builds the game's scene, then runs a fifth of a second of frames a typed line.
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	static GameObject At (float x, float y) {
		GameObject obj = new GameObject ();
		obj.transform.position = new Vector3 (x, y, 0);
		return obj;
	}

	static GameObject Box (float x, float y, float w, float h, bool trigger) {
		GameObject obj = At (x, y);
		BoxCollider2D box = obj.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (w, h);
		box.isTrigger = trigger;
		return obj;
	}

	static Text Label (string text) {
		Text label = new GameObject ().AddComponent<Text> ();
		label.text = text;
		return label;
	}

	// The scene, wired as in the editor.
	public static PlayerListener Build () {
		// Clears the previous scene's objects, saved values and clock first, so each call, per
		// test or per run, starts from nothing.
		Engine.Reset ();
		GameObject player = Box (-2, 0, 1, 1, false);
		player.tag = "Colider";
		player.AddComponent<Rigidbody2D> ().gravityScale = 2;
		player.AddComponent<Animator> ();
		player.AddComponent<PlayerController> ();
		PlayerListener p = player.AddComponent<PlayerListener> ();
		p.playerObj = player;
		p.spawnPoint = At (-2, 0);
		// Ground trigger spanning x -6 to 6 at y -5: a player falling that far meets a
		// DeathTrigger.
		Box (0, -5, 12, 1, true).AddComponent<DeathTrigger> ();
		GameObject wall = Box (0, 0, 1, 4, true);
		wall.AddComponent<Rigidbody2D> ().gravityScale = 0;
		wall.AddComponent<DeathTrigger> ();
		wall.AddComponent<WallMover> ().VL = -4;
		// The wall is only a template. While it is inactive, Engine skips it, but the copies the
		// spawner makes with Instantiate come out active.
		wall.SetActive (false);
		p.obsSpawner = At (8, 0);
		p.obsSpawner.AddComponent<ObstacleSpawner> ().wall = wall;
		// A tall trigger left of the player, at x -8: walls that reach it count as cleared.
		p.clT = Box (-8, 0, 1, 20, true).AddComponent<OnClearObs> ();
		// Both fields share one Text, so the score shown and the clearing trigger's label are the
		// same object.
		p.clT.scoreText = p.score = Label ("Score: 0");
		p.hSAD = Label ("");
		p.sAD = Label ("");
		p.dPanel = new GameObject ();
		p.dPanel.SetActive (false);
		p.coinHolder = new GameObject ();
		p.coinHolder.SetActive (false);
		return p;
	}

	static void Main () {
		PlayerListener p = Build ();
		string line;
		while (!Application.quit && (line = System.Console.ReadLine ()) != null) {
			// Input.down is cleared at the end of the first frame, so a typed tap lasts one frame
			// of the ten.
			if (line == "tap") Input.down.Add (0);
			if (line == "escape") Input.down.Add (KeyCode.Escape);
			// the death panel's buttons
			if (p.dPanel.activeSelf && line == "resurrect") p.Resurrect ();
			if (p.dPanel.activeSelf && line == "exit") p.exitButton ();
			// Each frame advances Time.time by 0.02 times timeScale: 0.2 s at scale 1, and nothing
			// while the scale is 0.
			for (int i = 0; i < 10; i++) Engine.Frame ();
			System.Console.WriteLine ("height " + p.transform.position.y.ToString ("0.0") + " | " + p.score.text + " | " + p.hSAD.text
				+ (p.dPanel.activeSelf ? " | death panel, " + p.sAD.text : ""));
		}
	}
}
