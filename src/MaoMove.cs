/*
 * Drives a cat through a PolyNavAgent and keeps its animation in step with it. Each FixedUpdate,
 * startMove sends terget to the agent while terget.x is above -100, and while moving it spawns
 * xiaoguo trail copies every lizitime seconds. In wandering style (0) it picks a new random target
 * after a random number of steps. OnDestinationReached parks terget at (-100, -1), which stops
 * both the SetDestination calls and the trails; MaoAward reads that same value as its cue to drop
 * the reward. animeChange then crossfades between "putong" and "yidong" and switches RotationSelf
 * to match isRun.
 */
using UnityEngine;
using PolyNav;

[RequireComponent(typeof(PolyNavAgent))]
public class MaoMove : MonoBehaviour {
	public int style = 0;		//猫一共分为两类一类是闲逛,一类是被指定->1
	public int isExe = 0;		//猫是否要去执行任务获得物品
	public int MaxCountSize = 500;
	public int countSize = 0;
	public int fixationSize = 500;
	public float randNum = 1f;
	public Vector3 terget = new Vector3(0, 0);
	public float speedUp = 0.5f;
	private Animator amt;
	private int amimeRun;
	private int isRun = 1;		//0为不跑1为跑
	private bool standKey;		//判断猫是否要站立休息了
	private bool isYidong = false;	//判断猫是否移动
	public float anchorPoi = -0.5f;//猫对话框偏移位置
	public float xianzhiPoi = 1.5f;//猫移动界限
	private GameObject jumao;
	public float lizistart;//猫移动粒子车辙产生
	public float lizitime = 0.3f;//猫移动粒子车辙产生
	public bool isChushi;
	public GameObject xiaoguo;
	public string curClipName;
	public bool isQiehuan;
	public bool isHuigui;
	public PolyNavAgent _polyAgent;


	/// <summary>
	/// The agent is looked up once, on first use, and cached in _polyAgent.
	/// </summary>
	public PolyNavAgent polyAgent
	{
		get
		{
			return _polyAgent != null ? _polyAgent : (_polyAgent = GetComponent<PolyNavAgent>());
		}
	}
	// Use this for initialization
	void Start () {
		isHuigui = false;
		isQiehuan = false;
		isChushi = false;
		randNum = 1.5f;
		// Only MaoAward types 1 to 5 find an Animator; any other type leaves amt unset.
		int type = this.gameObject.GetComponent<MaoAward> ().type;
		if (type == 1) {
			amt = this.transform.Find ("baimao").gameObject.GetComponent<Animator> ();
		}
		if (type == 2) {
			amt = this.transform.Find ("heimao").gameObject.GetComponent<Animator> ();
		}
		if (type == 3) {
			amt = this.transform.Find ("lanmao").gameObject.GetComponent<Animator> ();
		}
		if (type == 4) {
			amt = this.transform.Find ("hongmao").gameObject.GetComponent<Animator> ();
		}
		if (type == 5) {
			amt = this.transform.Find ("huangmao").gameObject.GetComponent<Animator> ();
		}
		jumao = GameObject.Find ("jumao");

		polyAgent.OnDestinationReached += OnDestinationReached;
		polyAgent.rotateSpeed = 10f;
		polyAgent.maxSpeed = 1.2f;
	}

	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate(){
		startMove ();
		animeChange ();
	}

	private void animeChange(){
		// curClipName makes each crossfade and each RotationSelf switch happen once per state
		// change, not every step.
		if (isRun == 0 && curClipName != "putong") {
			amt.CrossFade ("putong",0.2f);
			amimeRun = 1;
			curClipName = "putong";
			this.gameObject.GetComponent<RotationSelf> ().closeRotation ();
		} else if (isRun == 1 && curClipName != "yidong") {
			amt.CrossFade ("yidong",0.2f);
			curClipName = "yidong";
			amimeRun = 1;
			this.gameObject.GetComponent<RotationSelf> ().openRotation ();
		}
	}

	public void checkOrder(){
		// When jumao's diPoi is above the cat's y plus 0.5, the cat draws one order behind jumao;
		// otherwise it draws one order in front.
		if (jumao.GetComponent<Main_Jumao> ().diPoi < this.transform.position.y + 0.5f) {
			this.gameObject.GetComponent<SpriteRenderer> ().sortingOrder = jumao.GetComponent<SpriteRenderer> ().sortingOrder - 1;
		} else {			
			this.gameObject.GetComponent<SpriteRenderer> ().sortingOrder = jumao.GetComponent<SpriteRenderer> ().sortingOrder + 1;
		}
	}

	private void startMove(){
		countSize++;

		// The parked value -100 fails this test, so a stopped cat is not sent anywhere until a new
		// target is set.
		if (terget.x > -100) {
			polyAgent.SetDestination (terget);
			isYidong = true;
			isQiehuan = true;
			changeRunState (1);
		}

		Vector3 curPosi = this.transform.position - terget;
		// Uses the summed x and y offsets, so points with offsets that cancel out
		// also count as arrived.
		float cur = curPosi.x + curPosi.y;
		// standKey lets this stop fire only once per target; it is cleared when a new wandering
		// target is picked.
		if (Mathf.Abs(cur) <= 0.03 && standKey == false) {
			standKey = true;
			changeRunState (0);
		}

		if (terget.x < -99f) {
			isYidong = false;
		}

		if (isYidong && Time.time - lizistart > lizitime) {
			lizistart = Time.time;
			GameObject trail = GameObject.Instantiate (xiaoguo);
			trail.transform.position = new Vector3 (this.transform.position.x,this.transform.position.y);
		}



		// setStyle clears isQiehuan, so this switches a directed cat to running on the next step.
		if (style != 0 && isQiehuan == false) {
			isQiehuan = true;
			changeRunState (1);
		}

		if (style == 0) {
			// With fixationSize 500, the next wait is drawn from 250 to 749 steps, because integer
			// Random.Range excludes its upper bound.
			if (countSize > MaxCountSize) {
				terget = new Vector3 (Random.Range (-randNum, randNum), Random.Range (-randNum, randNum));
				countSize = 0;
				MaxCountSize = Random.Range (fixationSize / 2, fixationSize + fixationSize / 2);
				standKey = false;
			}
		}
	}

	/// <summary>
	/// Returns the cat to wandering with a fresh target and clears the task flag.
	/// </summary>
	public void initState(){
		initPoi ();
		style = 0;
		isExe = 0;
	}

	public void initPoi(){
		terget = new Vector3 (Random.Range (-randNum, randNum), Random.Range (-randNum, randNum));
	}

	public void OnDestinationReached()
	{
		// This parked value is the sentinel checked by startMove and MaoAward.
		terget = new Vector3 (-100, -1);
		standKey = true;
		changeRunState (0);
	}

	public void changeRunState(int num){
		isRun = num;
		amimeRun = 0;
	}

	//获得猫的状态
	public int getState(){
		return isExe;
	}

	//设置猫状态
	public void setState(int state){
		isExe = state;
	}

	//设置行走方式,0为游荡,1为指定
	public void setStyle(int s){
		isQiehuan = false;
		style = s;
		changeRunState (1);
	}

	public void setTerget(Vector3 poi){
		this.terget = new Vector3 (poi.x,poi.y,0f);
	}

	public void setXianzhi(float num){
		xianzhiPoi = num;
	}
}
