/*
 * Turns the child xian of maoObj as a slider moves, at 180 degrees per whole slider unit, and lets
 * the arrow keys or A/D nudge the slider.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class zhizhen : MonoBehaviour
{
    public Slider slider;
    public float oldValue;
    public GameObject maoObj;
   

    // Start is called before the first frame update
    void Start()
    {
        slider = gameObject.GetComponent<Slider>();
        // oldValue starts at 0 unless it is set in the Inspector, so the first fixed step after
        // this turns xian by -90 degrees.
        slider.value= 0.5f;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate()
    {
        if (slider.value != oldValue)
        {
            xia();          
        }
        // Key nudges apply after the comparison above, so their turn shows on the next fixed step.
        if (Input.GetKey(KeyCode.LeftArrow)|| Input.GetKey(KeyCode.A))
        {
            slider.value -= 0.01f;
        }
        if (Input.GetKey(KeyCode.RightArrow)||Input.GetKey(KeyCode.D))
        {
            slider.value += 0.01f;
        }
    }

    public void xia()
    {
        float cz = Mathf.Abs(slider.value - oldValue);
        if (slider.value-oldValue<0)
        {
            // cz / 0.5 * 90 means a change of 0.1 turns 18 degrees: positive when the value falls,
            // negative when it rises.
            float angle =cz / 0.5f * 90f;
            maoObj.transform.Find("xian").gameObject.transform.Rotate(new Vector3(0, 0, angle));
        }
        else
        {
            float angle = cz / 0.5f * 90f;
            maoObj.transform.Find("xian").gameObject.transform.Rotate(new Vector3(0, 0, angle*-1));

        }
        oldValue = slider.value;
    }
}
