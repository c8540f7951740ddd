using UnityEngine;

/// <summary>
/// Short-lived spinning effect that grows, fades in, fades out and removes itself after one second.
/// </summary>
public class qiuCollision : MonoBehaviour {
    public float startTime;
    public float num = 0.08f;
    // Use this for initialization
    void Start () {
        startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void FixedUpdate()
    {
        gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + num, gameObject.transform.localScale.y + num);

        if (Time.time-startTime>1)
        {
            Destroy(gameObject);
        }

        // Alpha runs from 0 to 1; the 0.3 step makes it reach full in about four steps during the
        // first 0.4 s.
        if(Time.time-startTime<0.4f && gameObject.GetComponent<SpriteRenderer>().color.a < 1)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(gameObject.GetComponent<SpriteRenderer>().color.r, gameObject.GetComponent<SpriteRenderer>().color.g, gameObject.GetComponent<SpriteRenderer>().color.b, gameObject.GetComponent<SpriteRenderer>().color.a + 0.3f);

        }else
        {
            if (gameObject.GetComponent<SpriteRenderer>().color.a > 0)
            {
                // Subtracting 2 drops alpha below zero in a single step, so the fade-out is
                // instant.
                gameObject.GetComponent<SpriteRenderer>().color = new Color(gameObject.GetComponent<SpriteRenderer>().color.r, gameObject.GetComponent<SpriteRenderer>().color.g, gameObject.GetComponent<SpriteRenderer>().color.b, gameObject.GetComponent<SpriteRenderer>().color.a - 2);
            }
        
        }
        

        gameObject.transform.Rotate(new Vector3(0, 0, 5));
    }
}
