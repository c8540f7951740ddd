using DG.Tweening;
using UnityEngine;

/// <summary>
/// Destroys its object about 1.5 seconds after Start, checked every fixed step.
/// </summary>
public class dingshiShanchu : MonoBehaviour
{
    private float time ;
    // Start is called before the first frame update
    void Start()
    {
        time= Time.time;
    }
    private void FixedUpdate()
    {
      
        if (Time.time-time > 1.5f)
       {
            Destroy(gameObject);
       }

    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
