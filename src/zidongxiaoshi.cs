using UnityEngine;

/// <summary>
/// Plays baozha on start, then destroys its object once time seconds (1.5 by default) have passed.
/// </summary>
public class zidongxiaoshi : MonoBehaviour
{
    private float startTime;
    public float time = 1.5f;
    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
        this.gameObject.GetComponent<Animator>().Play("baozha");
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time-startTime>time)
        {
            Destroy(gameObject);
        }
    }
}
