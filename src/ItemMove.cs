/*
 * Once isMove is set, FixedUpdate animates a reward item in phases. It first grows, then moves
 * toward a fixed point at speedUp per step, shrinking as it goes. On reaching the point it plays a
 * sound, adds awardNum to the MaoMoudle found under Main_t/Main/jumao and destroys itself.
 */
using UnityEngine;

public class ItemMove : MonoBehaviour {
	public bool isMove;

	public bool targetinit;
	public Vector3 terget = new Vector3(0,0,0);
	public float starttime;
	public float speedUp = 3;
	public AudioClip clip;
	public int awardNum;
	// Use this for initialization
	void Start () {
		targetinit = false;
		// speedUp is overwritten here, so the item moves 0.1 world units per physics step whatever
		// the Inspector holds.
		speedUp = 0.1f;
	}

	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate(){
		if (isMove) {
			
			float curtime = Time.time - starttime;
			if (!targetinit) {
				terget = new Vector3 (-2, 3.5f);
				targetinit = true;
				starttime = Time.time;
			}

			// For the first 0.35 s the item grows by 0.01 per step and returns before moving; from
			// 0.35 to 0.45 s it moves without scaling; after 0.45 s it moves and shrinks by 0.02
			// per step.
			if(curtime < 0.35f){
				transform.localScale = new Vector3(transform.localScale.x + 0.01f,transform.localScale.y + 0.01f);
				return;
			}
			else if(curtime > 0.45f){
				Vector3 scale = transform.localScale;
				if(scale.x > 0){
					transform.localScale = new Vector3(transform.localScale.x - 0.02f,transform.localScale.y - 0.02f);
				}
			}

			transform.position = Vector3.MoveTowards (transform.position, terget, speedUp);
			Vector3 curPosi = transform.position - terget;
			// Arrival uses the distance left, so the reward is credited only at the target point.
			float cur = curPosi.magnitude;
			// MoveTowards lands exactly on terget once it is within speedUp, so the distance drops
			// to 0 and this test passes.
			if(Mathf.Abs(cur) <= 0.003) {
				SoundManager.Instance.PlayEffect (SoundName.huode,1f);
				GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("jumao").GetComponent<MaoMoudle> ().addFood (awardNum);
				Destroy (this.gameObject);
			}
		}
	}
}
