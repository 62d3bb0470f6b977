/*
 * Exercises the game through the example's scene and the stub engine, frame by frame. xUnit makes
 * a new instance per test, so the field initializer rebuilds the scene each time. Run queues one
 * input and steps frames, and Walls lists active objects carrying a WallMover. Wall spawns one
 * wall through the spawner's private SpawnObstacle and then places it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each test on a fresh scene from the example.
public class GameTests {
	PlayerListener p = Program.Build ();

	void Run (int frames, object input = null) {
		// The input only counts in the first of these frames; Engine.Frame clears Input.down after
		// each frame.
		if (input != null) Input.down.Add (input);
		for (int i = 0; i < frames; i++) Engine.Frame ();
	}

	GameObject[] Walls () {
		return Engine.objects.Where (o => o.activeSelf && o.GetComponent<WallMover> () != null).ToArray ();
	}

	void Wall (float x, float y) {
		p.obsSpawner.SendMessage ("SpawnObstacle");
		// Copies are appended to Engine.objects on construction, so the new wall is the last
		// match.
		Walls ().Last ().transform.position = new Vector3 (x, y, 0);
	}

	[Fact]
	public void Starts () {
		PlayerPrefs.SetInt ("highScore", 7);
		Run (1);
		Assert.Equal ("High Score: 7", p.hSAD.text);
		Assert.True (p.rigid.velocity.y < 0);
		Assert.True (p.interstitial.IsLoaded ());
	}

	[Fact]
	public void TapJumpsThenFalls () {
		Animator animator = p.GetComponent<Animator> ();
		Run (1);
		Run (1, 0);
		Assert.True (p.rigid.velocity.y > 0);
		Assert.Equal ("New State 0", animator.state);
		Run (30);
		Assert.True (p.rigid.velocity.y < 0);
		Assert.Equal ("New State", animator.state);
		for (int i = 0; i < 4; i++) Run (1, 0);
		Assert.Equal (p.maxVL, p.rigid.velocity.y);
	}

	[Fact]
	public void WallsComeFromTheRightAndMoveLeft () {
		Run (1);
		GameObject wall = Walls ().Single ();
		Assert.Equal (8, wall.transform.position.x);
		Run (5);
		Assert.True (wall.transform.position.x < 8);
	}

	[Fact]
	public void WallsThatGetPastScore () {
		for (int n = 1; n <= 2; n++) {
			// Boxes overlap when their centres differ by under half their summed widths, (1 + 1) /
			// 2 = 1, so this wall must pass x -7 to reach the clearing trigger at x -8.
			Wall (-6.5f, 0);
			Run (10);
			Assert.Equal (n, p.clT.score);
			Assert.Equal ("Score: " + n, p.score.text);
			Assert.Equal (n, PlayerPrefs.GetInt ("highScore"));
		}
		Assert.Empty (Walls ());
	}

	[Fact]
	public void WallOrGroundKills () {
		Run (1);
		// With another tag, a wall on the player must leave the death panel closed.
		p.gameObject.tag = "Untagged";
		Wall (-2, 0);
		Run (1);
		Assert.False (p.dPanel.activeSelf);
		p.gameObject.tag = "Colider";
		PlayerPrefs.SetInt ("highScore", 4);
		p.clT.score = 3;
		Run (40);
		Assert.True (p.dPanel.activeSelf && p.coinHolder.activeSelf);
		Assert.Equal ("Score: 3", p.sAD.text);
		Assert.Equal ("High Score: 4", p.hSAD.text);
		Assert.Equal (0, Time.timeScale);
		Assert.False (p.interstitial.IsLoaded ());
		p.Resurrect ();
		Wall (-2, 0);
		Run (1);
		Assert.True (p.dPanel.activeSelf);
		Assert.True (p.interstitial.IsLoaded ());
	}

	[Fact]
	public void ResurrectStartsAgain () {
		Run (40);
		int walls = Walls ().Length;
		p.clT.score = 2;
		p.Resurrect ();
		Assert.False (p.dPanel.activeSelf || p.coinHolder.activeSelf);
		Assert.Equal (0, p.clT.score);
		Assert.Equal (p.spawnPoint.transform.position, p.transform.position);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (walls + 1, Walls ().Length);
		Assert.Equal ("New State 0", p.GetComponent<Animator> ().state);
	}

	[Fact]
	public void ExitAndEscape () {
		Run (40);
		p.exitButton ();
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0, Application.loadedLevel);
		Run (1, KeyCode.Escape);
		Assert.True (Application.quit);
	}

	[Fact]
	public void RefusedStateChangeChangesNothing () {
		Run (1);
		p.transform.position = new Vector3 (5, 5, 0);
		// Asking to resurrect while alive is expected to leave the moved player where it is.
		p.onStateChange (PlayerController.playerStates.resurrect);
		Assert.Equal (5, p.transform.position.x);
	}
}
