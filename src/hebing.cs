/*
 * Spawns a one-shot burst in Start and then removes its own object. When fuduixiang is set and
 * Random.Range(0, 30) returns 0 to 3, about 4 times in 30, it spawns a fengche under fuduixiang.
 * Otherwise it spawns 30 kuai pieces. Each piece gets a hebingMove target on a circle of radius
 * beishu and a randomly darkened color.
 */
using UnityEngine;

public class hebing : MonoBehaviour {
	public GameObject kuai;
	public GameObject fengche;
	public float angle;
	public float beishu = 100;
	public GameObject fuduixiang;
	// Use this for initialization
	void Start () {
		int fengcheRand = Random.Range (0, 30);
		if (fengcheRand <= 3 && fuduixiang) {
			GameObject fengcheRate = GameObject.Instantiate (fengche, this.transform.position, Quaternion.identity);
			fengcheRate.transform.SetParent (fuduixiang.transform);

		} else {
			for (int i = 0; i < 30; i++) {
				GameObject duixiang = GameObject.Instantiate (kuai, this.transform.position, Quaternion.identity);
				// Degrees become radians; sine gives x and cosine gives y, so angle 0 aims at (0,
				// beishu) and 90 at (beishu, 0). Thirty steps of 12 degrees cover the full 360.
				float ra = angle * Mathf.PI / 180;
				float rc = Mathf.Cos (ra);
				float rs = Mathf.Sin (ra);

				duixiang.GetComponent<hebingMove> ().poi = new Vector3 (rs * beishu, rc * beishu);
				angle += 12;

				// By default each channel is darkened by a random amount from 0 to 0.2.
				float colorr = Random.Range (0, 0.2f);
				float colorg = Random.Range (0, 0.2f);
				float colorb = Random.Range (0, 0.2f);

				// About one piece in ten draws a tint. Tint 1 darkens red by 0.1 and green and
				// blue by 0.4, leaving a reddish piece; tint 2 leaves a greenish one.
				int randcol = Random.Range (0, 10);
				if (randcol == 0) {
					int tongse = Random.Range (0, 3);
					if (tongse == 1) {
						colorr = 0.1f;
						colorg = 0.4f;
						colorb = 0.4f;
					}
					if (tongse == 2) {
						colorr = 0.4f;
						colorg = 0.1f;
						colorb = 0.4f;
					}
					if (tongse == 3) {
						colorr = 0.4f;
						colorg = 0.4f;
						colorb = 0.1f;
					}
					// The offsets are subtracted from the clone's current color, and alpha is
					// kept.
					duixiang.GetComponent<SpriteRenderer> ().color = new Color (duixiang.GetComponent<SpriteRenderer> ().color.r - colorr, duixiang.GetComponent<SpriteRenderer> ().color.g - colorg, duixiang.GetComponent<SpriteRenderer> ().color.b - colorb, duixiang.GetComponent<SpriteRenderer> ().color.a);
				} else {
					duixiang.GetComponent<SpriteRenderer> ().color = new Color (duixiang.GetComponent<SpriteRenderer> ().color.r - colorr, duixiang.GetComponent<SpriteRenderer> ().color.g - colorg, duixiang.GetComponent<SpriteRenderer> ().color.b - colorb, duixiang.GetComponent<SpriteRenderer> ().color.a);
				}
			}
		}
		Destroy (this.gameObject);
	}

	// Update is called once per frame
	void Update () {

	}
}
