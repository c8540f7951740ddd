/*
 * Each physics step, splits the objects in maoObj into those above diPoi and those at or below it
 * by world y. It sorts each list by local y and gives their SortingGroups consecutive sorting
 * orders just below or just above this object's own order. Objects higher on screen draw further
 * behind, and lower ones draw further in front.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class Layout : MonoBehaviour {
	public List<GameObject> maoUpList = new List<GameObject>();
	public List<GameObject> maoDownList = new List<GameObject>();
	public GameObject[] maoObj = new GameObject[150];
	public float diPoi ;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	public void fenPei()
	{
		maoUpList.Clear ();
		maoDownList.Clear ();
		// The scan stops at the first empty slot, so objects placed after a gap are never layered;
		// at most 150 are read.
		for (int i = 0; i < 150; i++) {
			if (maoObj [i] == null) {
				break;
			} else {
				if (maoObj [i].transform.position.y > diPoi) {
					maoUpList.Add (maoObj [i]);
				}
				else{
					maoDownList.Add (maoObj [i]);
				}
			}
		}
	}

	public void setLayer(){
		// Example: with this object's order at 10, three objects above it get 9, 8 and 7, from
		// lowest to highest y.
		int num = GetComponent<SortingGroup>().sortingOrder - 1;
		foreach (GameObject maoO in maoUpList) {
			if (maoO != null) {
				maoO.GetComponent<SortingGroup> ().sortingOrder = num;
				num--;
			}
		}

		// Objects below get 11, 12, and so on, from the highest y down, so the lowest object draws
		// on top.
		num = GetComponent<SortingGroup>().sortingOrder + 1;
		foreach (GameObject maoO in maoDownList) {
			if (maoO != null) {
				maoO.GetComponent<SortingGroup> ().sortingOrder = num;
				num++;
			}
		}
	}

	void FixedUpdate()
	{
		fenPei ();
		// Ascending order for the upper list and descending order for the lower list put the
		// objects nearest diPoi first in each.
		maoUpList.Sort (
			delegate(GameObject x,GameObject y) {
				return x.transform.localPosition.y.CompareTo (y.transform.localPosition.y);
			}
		);
		maoDownList.Sort (
			delegate(GameObject x,GameObject y) {
				return y.transform.localPosition.y.CompareTo (x.transform.localPosition.y);
			}
		);
		setLayer ();
	}
}
