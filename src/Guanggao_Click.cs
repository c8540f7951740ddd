using UnityEngine;

public class Guanggao_Click : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void  Click()
    {
        // Passes null as the reward callback, so no reward is granted from this button.
        AdManager.Instance.ShowRewardAd(null);
    }

    
}
