/*
 * Runs a timed spin animation that lasts 5 s from Start. The object grows from zero scale, shrinks
 * slightly during a middle window and enlarges its parent once. It turns 8 degrees every step,
 * shrinks with its parent after 4 s and destroys itself after 5 s. setBian switches physics
 * simulation on the four child bodies.
 */
using UnityEngine;

public class fengche : MonoBehaviour {

	public float num = 0.5f;
	public float startTime;
	public float qiudaxiao = 0.4f;
	public float fengchesize = 1f;
	public bool tikey;
	public float bianhua = 0.15f;
	public float oldtime;
	// Use this for initialization
	void Start () {

		num = 0.5f;
		qiudaxiao = 0.4f;
		// These values override the Inspector; in particular, the growth target becomes 2.
		fengchesize = 2;
		bianhua = 0.15f;

		startTime = Time.time;
		this.gameObject.transform.localScale = new Vector3 (0, 0, 0);
	}

	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate(){
		// Example: with bianhua at 0.15, the 14th step takes the scale from 1.95 to 2.1, which
		// exceeds 2. That sets tikey and records the elapsed time in oldtime. Growth also stops
		// after 1 s.
		if (this.gameObject.transform.localScale.x < fengchesize && (Time.time - startTime < 1f && !tikey)) {
			transform.localScale += new Vector3 (bianhua, bianhua, 0);
			if(this.gameObject.transform.localScale.x > fengchesize){
				tikey = true;
				oldtime = Time.time - startTime;
			}
		} else if(Time.time - startTime > oldtime && Time.time - startTime < 1.5f - oldtime) {

			// Inside the window from oldtime to 1.5 - oldtime, the scale drops by 0.1 per step
			// down to about 1.5. The parent gets one qiudaxiao step if it is below that size.
			if(this.gameObject.transform.localScale.x > 1.5){
				if (this.gameObject.transform.parent.transform.localScale.x < qiudaxiao) {
					this.gameObject.transform.parent.transform.localScale += new Vector3(qiudaxiao,qiudaxiao,0);
				}
				this.gameObject.transform.localScale -= new Vector3(bianhua - 0.05f,bianhua - 0.05f,0);
			}
		}


		transform.Rotate (new Vector3(0,0,8));

		if (Time.time - startTime > 4f) {
			if (this.gameObject.transform.localScale.x > 0) {
				// The small epsilon keeps float error from skipping the one step that removes the
				// parent's qiudaxiao.
				if (this.gameObject.transform.parent.transform.localScale.x > qiudaxiao - 0.00001f) {
					this.gameObject.transform.parent.transform.localScale -= new Vector3(qiudaxiao,qiudaxiao,0);
				}
				// Below 0.2 the scale snaps to exactly 0, so the "greater than 0" check stops
				// further shrinking.
				if (this.gameObject.transform.localScale.x < 0.2f) {
					this.gameObject.transform.localScale = new Vector3 (0f, 0f, 0f);
				} else {
					this.gameObject.transform.localScale -= new Vector3 (bianhua,bianhua, 0);
				}
			}
		}

		if (Time.time - startTime > 5f) {
			Destroy (this.gameObject);
		}
	}

	public void setBian(bool key){
		this.transform.Find ("bian1").gameObject.GetComponent<Rigidbody2D> ().simulated = key;
		this.transform.Find ("bian2").gameObject.GetComponent<Rigidbody2D> ().simulated = key;
		this.transform.Find ("bian3").gameObject.GetComponent<Rigidbody2D> ().simulated = key;
		this.transform.Find ("bian4").gameObject.GetComponent<Rigidbody2D> ().simulated = key;
	}
}
