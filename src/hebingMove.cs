/*
 * Moves a piece toward poi at 0.04 units per step. After a random 0.4 to 0.6 s the speed drops by
 * 0.002 each step, and the piece is destroyed after 5 s.
 */
using UnityEngine;

public class hebingMove : MonoBehaviour {
	public Vector3 poi = new Vector3();
	public float time;
	public float speed = 0.05f;
	public float xianz = 1f;
	// Use this for initialization
	void Start () {
		speed = 0.04f;
		time = Time.time;
		xianz = Random.Range (0.4f, 0.6f);
	}

	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate(){
		transform.position = Vector3.MoveTowards (transform.position, poi, speed);
		if (Time.time - time > xianz) {
			// After 20 such steps the speed passes zero, and from then on MoveTowards pushes the
			// piece away from poi.
			speed -= 0.002f;
		}
		if (Time.time - time > 5) {
			Destroy (this.gameObject);
		}
	}
}
