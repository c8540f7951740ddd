/*
 * Runs the main cat scene: it sends idle cats out on timed trips, brings them back to an award
 * point when the trip ends, and limits how many daily entries are allowed. It also opens the
 * loading screen, reads match settings and level bands from JsonConfig, and sets volumes. A trip
 * starts in addchuzheng, which marks a cat busy, queues a CZMaoXinXi with its end time in
 * chuzhengdemao and saves. FixedUpdate then polls about every 0.12 s: JianceTimeOver hands expired
 * entries to jiancemao, and jisuanChushihua resets the daily count when the calendar day changes.
 * The per-colour cat lists in Main_Jumao and the chuzhengdemao queue are state shared by these
 * methods, and saveData persists both after each change.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using UnityEngine.Advertisements;
using LitJson;
using UnityEngine.UI;

public class GameMain : MonoBehaviour
{
	public GameObject jiazaiObj;
	public JsonConfig jsonConfig;
	public GameObject JumaoObj;//目前的猫
	public Main_Jumao JumaoScript;//显示猫的脚本


	//打工用的

	public struct ChuzhengXinXi
	{
		/// <summary>
		/// Trip lengths in seconds, added to Time.time when a trip starts; Start sets each one.
		/// </summary>
		public int youshang;
		public int zuo;
		public int you;
		public int zuoxia;
		public int youxia;

	}

	/// <summary>
	/// One queued trip; dian and type are both set to the trip type (1 to 5).
	/// </summary>
	public struct CZMaoXinXi
	{
		public Main_Jumao.MaoXinXi mao;
		/// <summary>
		/// A nonzero value marks the entry as active for JianceTimeOver.
		/// </summary>
		public int dian;
		/// <summary>
		/// Time.time value after which the trip counts as finished.
		/// </summary>
		public double  overTime;
		public int type;
	}

	public float curtime;
	/// <summary>
	/// Time of the last trip check; FixedUpdate compares against it to throttle polling.
	/// </summary>
	public float pretime;
	/// <summary>
	/// Level used for match settings; lookups clamp it to 150 before reading boll_award.
	/// </summary>
	public int gameSize = 1;
	/// <summary>
	/// Daily entry limit; qingzishangchang allows an entry while curCZsize is below it.
	/// </summary>
	public int dayCZSize = 3;
	public int DQbeishu;
	public int getAward;
	public int maojiao;
	public int curCZsize;
	public int isOnePlay = 1;
	/// <summary>
	/// Queue of CZMaoXinXi values for trips still running.
	/// </summary>
	public ArrayList chuzhengdemao = new ArrayList();
	/// <summary>
	/// Trip destinations, indexed by type - 1.
	/// </summary>
	public Vector2[] zhipaiPoi = new Vector2[5];
	public Vector2[] awardPoi = new Vector2[2];
	public ChuzhengXinXi CZXinXi = new ChuzhengXinXi ();

	/// <summary>
	/// Whole days since DateTime's zero value as of the last daily reset.
	/// </summary>
	public int gameTime;
	bool initC = false;
	// Use this for initialization
	void Start ()
	{
		gameSize = 1;
		pretime = Time.time;
		// Slot order follows trip type: type 1 goes to slot 0, type 5 to slot 4.
		zhipaiPoi [0] = new Vector2 (2.4f, 6.3f);
		zhipaiPoi [1] = new Vector2 (3.2f, -6.4f);
		zhipaiPoi [2] = new Vector2 (-4f, -5.2f);
		zhipaiPoi [3] = new Vector2 (3.5f, 0.19f);
		zhipaiPoi [4] = new Vector2 (-3.5f, 0.2f);

		awardPoi [0] = new Vector2 (-0.49f, 1.97f);
		awardPoi [1] = new Vector2 (0.35f, 2.5f);

		jsonConfig = gameObject.GetComponent<JsonConfig> ();
		JumaoObj = GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("jumao").gameObject;

		JumaoScript = JumaoObj.GetComponent<Main_Jumao> ();

		// Example: a type 4 trip started at Time.time 100 ends at 140.
		CZXinXi.youshang = 8; 
		CZXinXi.zuoxia = 25;
		CZXinXi.youxia =  13;
		CZXinXi.you = 40;
		CZXinXi.zuo = 60;
		initCloseAnima ();
	}

	/// <summary>
	/// Stops the animators on these Canvas panels and hides all of them except LEVEL+1, which only
	/// has its animator turned off.
	/// </summary>
	public void initCloseAnima()
	{
		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("LEVEL+1").GetComponent<Animator> ().enabled = false;
		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("jiangli").gameObject.GetComponent<Animator> ().enabled = false;
		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("jiangli").gameObject.SetActive (false);

		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("tishiban_da").gameObject.GetComponent<Animator> ().enabled = false;
		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("tishiban_da").gameObject.SetActive (false);

		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("weikaifang").gameObject.GetComponent<Animator> ().enabled = false;
		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("weikaifang").gameObject.SetActive (false);

		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("guanyuwomen").GetComponent<Animator> ().enabled = false;
		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("guanyuwomen").gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update ()
	{

	}

	void FixedUpdate ()
	{
		// JianceTimeOver resets pretime, so both checks run at most about once every 0.12 s rather
		// than on every physics step.
		if (Time.time - pretime > 0.12f) {
			JianceTimeOver ();
			jisuanChushihua ();
		}
	}

	public void qingzishangchang ()
	{
		// With dayCZSize 3, entries are allowed while curCZsize is 0, 1 or 2.
		if (dayCZSize - curCZsize > 0) {
			jiazaijiemian (1, true);
		} else {
			systemHint ("猫猫累了哦(^v^)");
		}
	}

	public void jianshaoCZsize ()
	{
		// Counts one used entry, then refreshes the store display and saves, so the count survives
		// a restart.
		curCZsize++;
		JumaoScript.syncStoreShow ();
		saveData ();
	}

	public void gamePlay ()
	{
		// Opens the loading screen only when the otherGame lock in the settings panel reports
		// isOpen.
		if (GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("shezhi").transform.Find ("Content").transform.Find ("otherGame").GetComponent<otherGameLock> ().isOpen) {
			jiazaijiemian (1, false);
		} else {
			
			systemHint ("猫猫还太小哦(^v^)");
		}
	}

	public void jiazaijiemian (int type, bool isCZ)
	{
		// rukou is assigned after initJiazai; it records the entry route, 1 for a daily entry and
		// 2 for the other game.
		GameObject obj = Instantiate<GameObject> (jiazaiObj);
		obj.GetComponent<jiazai> ().setType (type);
		obj.GetComponent<jiazai> ().initJiazai ();
		if (isCZ) {
			obj.GetComponent<jiazai> ().rukou = 1;
		} else {
			obj.GetComponent<jiazai> ().rukou = 2;
		}
	}

	public void jisuanChushihua ()
	{
		// Subtracting new DateTime() gives the time elapsed since 1 January of year 1, and the
		// cast truncates the result to whole days. When local midnight passes the count rises by
		// one, so curCZsize goes back to 0 and the reset is saved.
		DateTime nowTime = System.DateTime.Now;
		TimeSpan span = nowTime - new DateTime ();
		double days = span.TotalDays;
		//猫出征计算
		if ((int)days - gameTime > 0) {
			gameTime = (int)days;
			curCZsize = 0;
			saveData ();
		}

	}
	//出征计算
	public void chuzhengzuoshang ()
	{
		
		// Type-to-list mapping: 1 white, 2 black, 3 blue, 4 red, 5 yellow; JianceTimeOver uses the
		// same mapping.
		addchuzheng (JumaoScript.baimaoList, 1);
	}

	public void chuzhengzuo ()
	{
		addchuzheng (JumaoScript.huangmaoList, 5);
	}

	public void chuzhengyou ()
	{
		addchuzheng (JumaoScript.hongmaoList, 4);
		
	}

	public void chuzhengzuoxia ()
	{
		addchuzheng (JumaoScript.lanmaoList, 3);
	}
	public void chuzhengyouxia ()
	{
		addchuzheng (JumaoScript.heimaoList, 2);
	}
	/// <summary>
	/// Sends the first cat in the list that is neither busy nor flagged isJIshi, and returns after
	/// that one cat. If none qualifies, it only plays the invalid-action sound. No daily limit is
	/// checked here.
	/// </summary>
	public void addchuzheng (ArrayList list, int type)
	{
		for (int i = 0; i < list.Count; i++) {
			Main_Jumao.MaoXinXi mao = (Main_Jumao.MaoXinXi)list [i];
			if (!mao.isExe && !(mao.obj.GetComponent<MaoAward> ().isJIshi)) {
				mao.isExe = true;
				mao.style = 1;
				mao.obj.GetComponent<MaoMove> ().style = type;
				mao.obj.GetComponent<MaoMove> ().isExe = 1;
				mao.obj.GetComponent<MaoMove> ().setTerget (zhipaiPoi [type - 1]);
				// Writes the updated mao back so the list keeps isExe and style.
				list [i] = mao;
				double overTime = 0;
				// Time.time is measured from the start of this run, so after a restart a loaded
				// overTime is read against the new run's clock.
				if (type == 1) {
					overTime = Time.time + CZXinXi.youshang;
				}
				if (type == 2) {
					overTime = Time.time + CZXinXi.youxia;
				}
				if (type == 3) {
					overTime = Time.time + CZXinXi.zuoxia;
				}
				if (type == 4) {
					overTime = Time.time + CZXinXi.you;
				}
				if (type == 5) {
					overTime = Time.time + CZXinXi.zuo;
				}

				// Only dian, overTime and type are filled; JianceTimeOver reads only these three
				// fields.
				CZMaoXinXi czmaoXinxi = new CZMaoXinXi ();
				czmaoXinxi.dian = type;
				czmaoXinxi.overTime = overTime;
				czmaoXinxi.type = type;
				chuzhengdemao.Add (czmaoXinxi);
			
				SoundManager.Instance.PlayEffect (SoundName.chuzheng, 1f);
				saveData ();
				return;
			}
		}
		SoundManager.Instance.PlayEffect (SoundName.feifacaozuo, 1f);
	}
	//检测出征
	public void JianceTimeOver ()
	{
		double cur = Time.time;
		pretime = Time.time;
		for (int i = 0; i < chuzhengdemao.Count; i++) {
			CZMaoXinXi xinxi = (CZMaoXinXi)chuzhengdemao [i];
			if (xinxi.dian != 0) {
				if (xinxi.overTime - cur < 0) {
					if (xinxi.type == 1) {
						jiancemao (JumaoScript.baimaoList, i);
					}
					if (xinxi.type == 2) {
						jiancemao (JumaoScript.heimaoList, i);
					}
					if (xinxi.type == 3) {
						jiancemao (JumaoScript.lanmaoList, i);
					}
					if (xinxi.type == 4) {
						jiancemao (JumaoScript.hongmaoList, i);
					}
					if (xinxi.type == 5) {
						jiancemao (JumaoScript.huangmaoList, i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Ends the first busy cat found in the list, not necessarily the one that started this trip.
	/// The cat walks to a random award point with its award shown, and the queue entry at index is
	/// removed. If no cat in the list is busy, the entry stays queued.
	/// </summary>
	public void jiancemao (ArrayList list, int index)
	{
		for (int i = 0; i < list.Count; i++) {
			Main_Jumao.MaoXinXi mao = (Main_Jumao.MaoXinXi)list [i];
			if (mao.isExe) {
				mao.isExe = false;
				mao.style = 0;
				// Random.Range with int bounds leaves out the upper bound, so awardIndex is 0 or 1 here.
				int awardIndex = UnityEngine.Random.Range (0, awardPoi.Length);
				mao.obj.GetComponent<MaoMove> ().setTerget (new Vector3 (awardPoi [awardIndex].x, awardPoi [awardIndex].y));
				mao.obj.GetComponent<MaoAward> ().setAwardState (true, true);
				list [i] = mao;
				chuzhengdemao.RemoveAt (index);
				break;
			}
		}
	}

	/// <summary>
	/// Daily entries get the full win_size target and 180 s. Otherwise the target is win_size / 10
	/// with integer division (55 gives 5) and 60 s.
	/// </summary>
	public void setBiSaiInfo (bool isCZ)
	{
		int cGameSize;
		if (gameSize > 150) {
			cGameSize = 150;
		} else {
			cGameSize = gameSize;
		}
		JsonData getData = jsonConfig.boll_award [cGameSize.ToString ()];
		int Allbeishu = (int)getData ["win_size"];
		if (isCZ) {
			GameObject.Find ("Tanqiu_t").transform.Find ("Tanqiu").transform.Find ("mao").GetComponent<shooterSystem> ().mbfenshu = Allbeishu;
			GameObject.Find ("Tanqiu_t").transform.Find ("Tanqiu").transform.Find ("mao").GetComponent<shooterSystem> ().setGameTime (180.0f);
		} else {
			GameObject.Find ("Tanqiu_t").transform.Find ("Tanqiu").transform.Find ("mao").GetComponent<shooterSystem> ().mbfenshu = Allbeishu / 10;
			GameObject.Find ("Tanqiu_t").transform.Find ("Tanqiu").transform.Find ("mao").GetComponent<shooterSystem> ().setGameTime (60.0f);
		}
	}

	/// <summary>
	/// Applies one volume to the background, the five maojiao children, the system sound, the
	/// settings panel and both Tanqiu sources.
	/// </summary>
	public void setMusicValue (float num)
	{
		GameObject.Find ("bg_map").GetComponent<AudioSource> ().volume = num;
		GameObject.Find ("bg_map").transform.Find ("maojiao1").GetComponent<AudioSource> ().volume = num;
		GameObject.Find ("bg_map").transform.Find ("maojiao2").GetComponent<AudioSource> ().volume = num;
		GameObject.Find ("bg_map").transform.Find ("maojiao3").GetComponent<AudioSource> ().volume = num;
		GameObject.Find ("bg_map").transform.Find ("maojiao4").GetComponent<AudioSource> ().volume = num;
		GameObject.Find ("bg_map").transform.Find ("maojiao5").GetComponent<AudioSource> ().volume = num;
		GameObject.Find ("bg_map").transform.Find ("system").GetComponent<AudioSource> ().volume = num;

		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("shezhi").GetComponent<AudioSource> ().volume = num;
		GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("Canvas").transform.Find ("shezhi").GetComponent<AudioSource> ().volume = num;
		GameObject.Find ("Tanqiu_t").transform.Find ("Tanqiu").transform.Find ("mao").GetComponent<AudioSource> ().volume = num;
		GameObject.Find ("Tanqiu_t").transform.Find ("Tanqiu").transform.Find ("Canvas").transform.Find ("time").GetComponent<AudioSource> ().volume = num;
	}

	/// <summary>
	/// Same level clamp as setBiSaiInfo; the surpass value is also cached in DQbeishu.
	/// </summary>
	public int getJSbeishu ()
	{
		int cGameSize;
		if (gameSize > 150) {
			cGameSize = 150;
		} else {
			cGameSize = gameSize;
		}

		JsonData getData = jsonConfig.boll_award [cGameSize.ToString ()];
		DQbeishu = (int)getData ["surpass"];
		return DQbeishu;
	}

	/// <summary>
	/// Adds any pending award to food once, then zeroes it so a second call adds nothing.
	/// </summary>
	public void qingsuan ()
	{
		if (getAward != 0) {
			GameObject.Find ("jumao").GetComponent<MaoMoudle> ().addFood (getAward);
			getAward = 0;
		}
	}

	/// <summary>
	/// Raises the level and counts it as one daily entry; jianshaoCZsize also saves.
	/// </summary>
	public void addGameSize ()
	{
		gameSize++;
		jianshaoCZsize ();
	}

	/// <summary>
	/// The checks add up: maojiao 3 opens maojiao1 to maojiao3, values above 5 act as 5, and 0
	/// opens none.
	/// </summary>
	public void openMaojiao ()
	{
		if (maojiao >= 1) {
			this.gameObject.transform.Find ("maojiao1").GetComponent<MaoJiao> ().open ();
		}
		if (maojiao >= 2) {
			this.gameObject.transform.Find ("maojiao2").GetComponent<MaoJiao> ().open ();
		}
		if (maojiao >= 3) {
			this.gameObject.transform.Find ("maojiao3").GetComponent<MaoJiao> ().open ();
		}
		if (maojiao >= 4) {
			this.gameObject.transform.Find ("maojiao4").GetComponent<MaoJiao> ().open ();
		}
		if (maojiao >= 5) {
			this.gameObject.transform.Find ("maojiao5").GetComponent<MaoJiao> ().open ();
		}
	}

	/// <summary>
	/// Same threshold pattern as openMaojiao, closing instead.
	/// </summary>
	public void cloceMaojiao ()
	{
		if (maojiao >= 1) {
			this.gameObject.transform.Find ("maojiao1").GetComponent<MaoJiao> ().cloce ();
		}
		if (maojiao >= 2) {
			this.gameObject.transform.Find ("maojiao2").GetComponent<MaoJiao> ().cloce ();
		}
		if (maojiao >= 3) {
			this.gameObject.transform.Find ("maojiao3").GetComponent<MaoJiao> ().cloce ();
		}
		if (maojiao >= 4) {
			this.gameObject.transform.Find ("maojiao4").GetComponent<MaoJiao> ().cloce ();
		}
		if (maojiao >= 5) {
			this.gameObject.transform.Find ("maojiao5").GetComponent<MaoJiao> ().cloce ();
		}
	}

	public void saveData ()
	{
		//猫信息存储
		jsonConfig.writeMaoXinxi ();
		jsonConfig.writeCZMaoXinxi ();
	}

	/// <summary>
	/// Loads the saved cat and trip data first, so that MaoMoudle's food comes from the loaded
	/// mZhi.ziyuan. On a first play it grants 100 food, clears isOnePlay and saves.
	/// </summary>
	public void loadData ()
	{
		jsonConfig.loadMaoXinxi ();
		jsonConfig.loadCZMaoXinxi ();
		JumaoObj.GetComponent<MaoMoudle> ().initMoudle ();
		JumaoObj.GetComponent<MaoMoudle> ().food = JumaoScript.mZhi.ziyuan;
		JumaoObj.GetComponent<MaoMoudle> ().sysnShow ();
		if (isOnePlay == 1) {
			JumaoObj.GetComponent<MaoMoudle> ().addFood (100);
			isOnePlay = 0;
			saveData ();
		}
	}

	//返回当前等级
	public Vector3 getCurLevel ()
	{
		int rank = JumaoObj.GetComponent<Main_Jumao> ().growUp;
		Vector3 curResult;
		int lengthRank = jsonConfig.experience.Count;

		curResult = new Vector3 ();
		for (int i = 0; i <= lengthRank; i++) {
			// This check runs before any row lookup, so key i + 1 is only read while it is at most
			// the row count.
			if (i + 1 > lengthRank) {
				curResult = new Vector3 (lengthRank, 0, 0);
				break;
			}
			if (i == 0) {
				int lower = 0;
				int upper = (int)jsonConfig.experience [(i + 1).ToString ()] ["exp"];
				if (rank >= lower && rank < upper) {
					curResult = new Vector3 (i, lower, upper);
					break;
				}
			} else {
				int lower = (int)jsonConfig.experience [i.ToString ()] ["exp"];
				int upper = (int)jsonConfig.experience [(i + 1).ToString ()] ["exp"];
				if (rank >= lower && rank < upper) {
					curResult = new Vector3 (i, lower, upper);
					break;
				}
			}
		}
		return curResult;
	}

	public void systemHint (string str)
	{
		SoundManager.Instance.PlayEffect (SoundName.feifacaozuo, 1f);
	} 

	/// <summary>
	/// Fills each reference only when it is null, using the same lookups as Start, so other scripts
	/// can call it before Start has run.
	/// </summary>
	public void initMain ()
	{
		if (jsonConfig == null) {
			jsonConfig = this.gameObject.GetComponent<JsonConfig> ();
		}
		if (JumaoObj == null) {
			JumaoObj = GameObject.Find ("Main_t").transform.Find ("Main").transform.Find ("jumao").gameObject;
		}
		if (JumaoScript == null) {
			JumaoScript = JumaoObj.GetComponent<Main_Jumao> ();
		}
	}
}
