using UnityEngine;

public class WallMover : MonoBehaviour {

	Rigidbody2D rigid;
	public float VL = -0.5f;
	// Use this for initialization
	void Start () {
	
		rigid = GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Set every frame, so collisions and gravity never change the wall's speed.
		rigid.velocity = new Vector2 (VL, 0);
	
	}

	public void Kill(){
		Destroy (gameObject);
	}
}
