using UnityEngine;

/// <summary>
/// Plays a random meow at a randomised interval while open; the interval range widens every full
/// minute of play until huoyue resets it.
/// </summary>
public class MaoJiao : MonoBehaviour {
	public AudioClip[] maojiao;
	public AudioSource mySource;

	public float randTime;

	public float gameStartTime;
	public bool isOpen;

	public float preTime;
	public bool isInit;

	public float initTime = 5;
	public float timeTOtime = 3;
	public float oldTOtime = 0.5f;
	// Use this for initialization
	void Start () {
		initMaojiao ();
	}

	/// <summary>
	/// Runs once only; Start and outside callers can both call it, and the isInit guard keeps the
	/// second call from resetting the timers.
	/// </summary>
	public void initMaojiao(){
		if(!isInit){
			isOpen = false;
			gameStartTime = Time.time;
			preTime = Time.time;
			randTime = 5;
			timeTOtime = 3;
			mySource = this.gameObject.GetComponent<AudioSource> ();
			mySource.clip = maojiao [0];
			isInit = true;
		}
	}
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate(){
		if (isOpen) {
			if (Time.time - preTime > randTime) {
				gaibian ();
				mySource.Play ();
				// With defaults 5, 3 and 0.5 this gives a range of 2.5 to 8 seconds; the upper
				// bound is exclusive for floats.
				randTime = Random.Range (initTime-timeTOtime+oldTOtime, initTime+timeTOtime);
				tuiyiTime ();
				preTime = Time.time;
			}
		}
	}

	public void gaibian(){
		// Picks a clip by weighted range.
		int num = Random.Range (0, 100);
		if (num < 50) {
			mySource.clip = maojiao [0];
		}

		if (num >= 50 && num < 65) {
			mySource.clip = maojiao [1];
		}

		if (num >= 65 && num < 80) {
			mySource.clip = maojiao [2];
		}

		if (num >= 80 && num < 95) {
			mySource.clip = maojiao [3];
		}

		if (num >= 95 && num < 100) {
			mySource.clip = maojiao [4];
		}
	}

	public void play(){
		mySource.Play ();
	}

	public void tuiyiTime(){
		// Raises the spread once for each meow that falls in a later whole minute of play than the
		// meow before it (preTime), so the spread widens each minute.
		int num = (int)(Time.time - gameStartTime);
		if (num / 60 > (int)(preTime - gameStartTime) / 60) {
			timeTOtime += 0.5f;
			oldTOtime += 0.2f;
		}
	}

	public void huoyue(){
		timeTOtime = 3f;
		oldTOtime = 0.5f;
	}

	public void open(){
		isOpen = true;
	}

	public void cloce(){
		isOpen = false;
	}
}
