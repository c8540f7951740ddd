/*
 * Destroys its object once maxTime seconds have passed since Start.
 */
using UnityEngine;

public class lizi : MonoBehaviour {
	public float startTime;
	public float maxTime = 5;
	public float floatTime = 4;
	// Use this for initialization
	void Start () {
		if (this.gameObject.name != "kong(Clone)") {
			// Integer Random.Range(2, 4) yields 2 or 3, so the default 5 becomes 3 or 2; objects
			// named "kong(Clone)" get 4.
			maxTime -= Random.Range (2, 4);
		} else {
			maxTime = 4;
		}
		startTime = Time.time;
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Called after Start, this replaces the lifetime outright; called before Start, the random
	/// reduction still applies to the new value.
	/// </summary>
	public void setMaxTime(float time){
		this.maxTime = time;
	}

	void FixedUpdate(){
		if (Time.time - startTime > maxTime) {
			Destroy (this.gameObject);
		}
	}

	public void xiaoshi(){
		// When called by other code in the last 0.4 s, each call lowers alpha by 0.07.
		if (Time.time - startTime > maxTime - 0.4f) {
			Color color = this.gameObject.GetComponent<SpriteRenderer> ().color;
			color.a -= 0.07f;
			this.gameObject.GetComponent<SpriteRenderer> ().color = color;	
		}
	}
}
