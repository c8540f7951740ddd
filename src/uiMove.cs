/*
 * Slides a store item toward a target point and fades its Image and child Text by its distance
 * from the origin. open picks the target from the object's name, and close sends it back to (0,
 * 0).
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class uiMove : MonoBehaviour
{
    public Vector3 terget = new Vector3(0, 0);
    public float speedUp = 100;
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void FixedUpdate()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, terget, Time.deltaTime * speedUp);
        float height = this.gameObject.transform.localPosition.x;
        // Alpha uses |x|, but any x below 0.002, including negative values, switches it to |y|.
        // With the factor 0.0041667 (about 1/240), heimao at (240, 220) reaches an alpha of about
        // 1.0, lanmao at (-240, 220) about 0.92, and any item at the origin 0.
        if (this.gameObject.transform.localPosition.x<0.002f)
        { 
            height = this.gameObject.transform.localPosition.y;
        }
        Color col = this.gameObject.GetComponent<Image>().color;
        
        col.a = Mathf.Abs(height) * 0.0041667f;
         this.gameObject.GetComponent<Image>().color =col;
        Color col1 = this.gameObject.transform.Find("Text").GetComponent<Text>().color;
        col1.a = col.a;
        this.gameObject.transform.Find("Text").GetComponent<Text>().color = col1;
    }
    public void open()
    {
        // A name that matches none of these keeps the current target.
        if (this.gameObject.name == "lanmao")
        {
            terget = new Vector3(-240, 220);
        }
        if (this.gameObject.name == "heimao")
        {
            terget = new Vector3(240, 220);
        }
        if (this.gameObject.name == "hongmao")
        {
            terget = new Vector3(-240, -220);
        }
        if (this.gameObject.name == "baimao")
        {
            terget = new Vector3(240, -220);
        }
        if (this.gameObject.name == "chuzheng")
        {
            terget = new Vector3(0, 250);
        }
      
    }
    public void close()
    {
        terget = new Vector3(0, 0);
    }
}
