/*
 * Wobbles the object around z while isRun is set. It rotates one way each step until the rotation
 * quaternion's z reaches MaxNum, then turns back until it reaches -MaxNum. closeRotation resets to
 * identity and stops the wobble; openRotation resumes it.
 */
using UnityEngine;

public class RotationSelf : MonoBehaviour {
	private int type = 0;
	public float rotationNum = 2.5f;
	public float MaxNum = 0.25f;
	public bool isRun = true;
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate(){
		if (!isRun) {
			return;
		}
		if (type == 0) {
			// Each step turns by rotationNum degrees plus the quaternion's z component. The limit
			// MaxNum is a quaternion z value, so 0.25 is about 29 degrees.
			transform.Rotate( new Vector3(0, 0 , this.gameObject.transform.localRotation.z + rotationNum));
			if (this.gameObject.transform.rotation.z >= MaxNum) {
				type = 1;
			}
		} else {
			transform.Rotate( new Vector3(0, 0 , this.gameObject.transform.localRotation.z - rotationNum));
			if (this.gameObject.transform.rotation.z <= -MaxNum) {
				type = 0;
			}
		}
	}

	public void closeRotation(){
		this.transform.rotation = Quaternion.identity;
		isRun = false;
	}

	public void openRotation(){
		isRun = true;
	}
}
