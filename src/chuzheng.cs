/*
 * Shows the child "zhibiao" when isChuzheng is set and hides it otherwise; xuanzhong selects and
 * quxiao deselects.
 */
using UnityEngine;

public class chuzheng : MonoBehaviour {
	public bool isChuzheng;
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate(){
		
	}

	public void Zhibiao(){
		// The child is looked up by name again on every call, so it must exist under this object.
		if(isChuzheng && this.gameObject.transform.Find("zhibiao").gameObject){
			this.gameObject.transform.Find("zhibiao").gameObject.SetActive(true);
		}
		else if(this.gameObject.transform.Find("zhibiao").gameObject){
			this.gameObject.transform.Find("zhibiao").gameObject.SetActive(false);
		} 
	}

	public void xuanzhong(){
		isChuzheng = true;
		Zhibiao ();
	}

	public void quxiao(){
		isChuzheng = false;
		Zhibiao ();
	}
}
