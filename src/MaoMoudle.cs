/*
 * Holds the food and cat counts and mirrors them into the UI Text objects named "text" under
 * ziyuanshuliang and maoshuliang. initMoudle resolves those objects and GameMain once, behind the
 * isInit guard, and must run before any counter changes. Food changes also copy the value into
 * Main_Jumao.mZhi.ziyuan and call gm.saveData; cat-count changes only update the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaoMoudle : MonoBehaviour {

	public int food;
	public GameObject ziyuanObj;	//食物显示对象
	public int maoNum;
	public GameObject maoNumObj;
	public GameMain gm;
	public bool isInit;

	// Use this for initialization
	void Start () {
		initMoudle ();
	}

	public void initMoudle(){
		if (!isInit) {
			gm = GameObject.Find ("bg_map").GetComponent<GameMain> ();
			// If several children are named "text", the last one found wins.
			Transform[] tf = GameObject.Find ("ziyuanshuliang").GetComponentsInChildren<Transform> ();
			foreach (Transform t in tf) {
				if (t.name == "text") {
					ziyuanObj = t.gameObject;
				}
			}
			tf = GameObject.Find("maoshuliang").GetComponentsInChildren<Transform> ();
			foreach (Transform t in tf) {
				if (t.name == "text") {
					maoNumObj = t.gameObject;
				}
			}
			isInit = true;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void addMaoSize(int num){
		maoNum = maoNum + num;
		maoNumObj.GetComponent<Text> ().text = maoNum.ToString();
	}

	public void deleteMaoSize(int num){
		maoNum = maoNum - num;
		maoNumObj.GetComponent<Text> ().text = maoNum.ToString ();
	}

	/// <summary>
	/// Each food change saves at once, so every reward delivered by ItemMove triggers a save.
	/// </summary>
	public void addFood(int num){
		food = food + num;
		ziyuanObj.GetComponent<Text> ().text = food.ToString();
		this.gameObject.GetComponent<Main_Jumao> ().mZhi.ziyuan = food;
		gm.saveData ();
	}

	public void reduceFood(int num){
		food = food - num;
		ziyuanObj.GetComponent<Text> ().text = food.ToString();
		this.gameObject.GetComponent<Main_Jumao> ().mZhi.ziyuan = food;
		gm.saveData ();
	}

	/// <summary>
	/// Redraws both counters from the fields without saving or copying into Main_Jumao.
	/// </summary>
	public void sysnShow(){
		ziyuanObj.GetComponent<Text> ().text = food.ToString();
		maoNumObj.GetComponent<Text> ().text = maoNum.ToString ();
	}


}
