/*
 * Gives a cat a reward by type and runs the show-then-drop cycle with MaoMove. setAwardState(true)
 * shows the item, starts a timer and switches to the chili face. After more than 1 s, once MaoMove
 * has parked its target (x below -99), FixedUpdate drops the reward. Dropping hides the item and
 * spawns an ItemMove copy carrying awardSize. It then sends the cat wandering again and restores
 * the normal face.
 */
using UnityEngine;

public class MaoAward : MonoBehaviour {
	public int type;
	public int awardSize;
	public bool isJIshi;
	public float startTime;
	public GameObject daoju;
	public GameObject biaoqing;
	public Sprite chili;
	public Sprite putong;
	public MaoMove move;
	// Use this for initialization
	void Start () {
		if (type == 1) {
			awardSize = 6;
			// Types 1 to 5 replace daoju with one named child and set sizes 6, 30, 80, 180 or 400;
			// any other type leaves daoju and awardSize as they were.
			daoju = daoju.transform.Find ("rou").gameObject;
		}
		if (type == 2) {
			awardSize = 30;
			daoju = daoju.transform.Find ("xiangchang").gameObject;
		}
		if (type == 3) {
			awardSize = 80;
			daoju = daoju.transform.Find ("yu").gameObject;
		}
		if (type == 4) {
			awardSize = 180;
			daoju = daoju.transform.Find ("baoxiang").gameObject;
		}

		if (type == 5) {
			awardSize = 400;
			daoju = daoju.transform.Find ("zuanshi").gameObject;
		}
		isJIshi = false;
		move = this.gameObject.GetComponent<MaoMove> ();
		// The sprite showing at start is kept as the normal face that gaibianbiaoqing(0) restores.
		putong = biaoqing.GetComponent<SpriteRenderer> ().sprite;
	}

	// Update is called once per frame
	void Update () {

	}

	public void FixedUpdate(){
		if (isJIshi) {
			if (Time.time - startTime > 1f) {
				// terget.x is below -99 only after MaoMove.OnDestinationReached parks it at (-100,
				// -1), that is, once the cat has stopped.
				if (move.terget.x < -99) {
					cloceAwardAndFafang ();
					isJIshi = false;
				}
			}
		}
	}

	public void setAwardState(bool isOpen,bool isAnima){
		if (isOpen) {
			daoju.SetActive (true);
			isJIshi = true;
			startTime = Time.time;
			gaibianbiaoqing (1);
		} else {
			daoju.SetActive (false);
			if (isAnima) {
				// The hidden item is cloned, so daoju itself stays in place for the next reward.
				GameObject da = GameObject.Instantiate (daoju);
				da.gameObject.SetActive (true);
				// Puts the cat back to wandering from a new random target after dropping the reward.
				move.initState ();
				// The copy is placed 0.5 above the cat's local position.
				da.transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 0.5f);
				da.GetComponent<ItemMove> ().isMove = true;
				da.GetComponent<ItemMove> ().awardNum = awardSize;
				gaibianbiaoqing (0);
			}
		}
	}

	public void cloceAwardAndFafang(){
		setAwardState (false, true);
	}

	/// <summary>
	/// Values other than 0 and 1 leave the face unchanged.
	/// </summary>
	public void gaibianbiaoqing(int type){
		if (type == 1) {
			biaoqing.GetComponent<SpriteRenderer> ().sprite = chili;
		}
		else if(type == 0){
			biaoqing.GetComponent<SpriteRenderer> ().sprite = putong;
		}
	}
}
