using UnityEngine;

public class ObstacleSpawner : MonoBehaviour {

	// walls spawned since the last reset
	public static int numSpawn;
	public GameObject wall;
	public float every = 3;
	public float height = 3;
	float next;

	// Time.time stands still while the game is paused
	void Update () {
		if (Time.time >= next) {
			SpawnObstacle ();
		}
	}

	void SpawnObstacle () {
		numSpawn++;
		next = Time.time + every;
		GameObject copy = Instantiate (wall);
		copy.transform.position = new Vector3 (transform.position.x, Random.Range (-height, height), 0);
	}
}
