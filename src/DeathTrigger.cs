using UnityEngine;

public class DeathTrigger : MonoBehaviour {

	private BoxCollider2D box;

	// Use this for initialization
	void Start () {
	
		box = GetComponent<BoxCollider2D> ();
	}

	private void OnTriggerEnter2D(Collider2D collisionObject){

		if(collisionObject.tag == "Colider") {
			// Only colliders tagged "Colider" count; the message climbs parents to reach
			// hitDeathTrigger.
			collisionObject.SendMessageUpwards ("hitDeathTrigger");
			Debug.Log ("DeathTrigger Called");
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
