/*
 * Plays a per-object animation and a click sound when a round button is pressed. Start disables
 * the Animator so that nothing plays until the first press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class qiuButton : MonoBehaviour 
{
    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.GetComponent<Animator>().enabled = false;

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Takes no event data, and the class implements no pointer interface, so this runs only when
    /// it is wired up as a UI event target.
    /// </summary>
    public void OnPointerClick()
    {

       // Names "1" to "7" map to the clip "maoxianqiu" and to "maoxianqiu 1" through "maoxianqiu
       // 6"; for example, object "4" plays "maoxianqiu 3". Layer -1 plays the first state with
       // that name on any layer, and time 0f restarts it, so repeated presses replay from the
       // start. Other names play no clip but still play the click.
       if(this.gameObject.name == "1")
        {
            this.gameObject.GetComponent<Animator>().enabled = true;
            this.gameObject.GetComponent<Animator>().Play("maoxianqiu", -1, 0f);
        }
        if (this.gameObject.name == "2")
        {
            this.gameObject.GetComponent<Animator>().enabled = true;
            this.gameObject.GetComponent<Animator>().Play("maoxianqiu 1",-1,0f);
        }
        if (this.gameObject.name == "3")
        {
            this.gameObject.GetComponent<Animator>().enabled = true;
            this.gameObject.GetComponent<Animator>().Play("maoxianqiu 2", -1, 0f);
        }
        if (this.gameObject.name == "4")
        {
            this.gameObject.GetComponent<Animator>().enabled = true;
            this.gameObject.GetComponent<Animator>().Play("maoxianqiu 3", -1, 0f);
        }
        if (this.gameObject.name == "5")
        {
            this.gameObject.GetComponent<Animator>().enabled = true;
            this.gameObject.GetComponent<Animator>().Play("maoxianqiu 4", -1, 0f);
        }
        if (this.gameObject.name == "6")
        {
            this.gameObject.GetComponent<Animator>().enabled = true;
            this.gameObject.GetComponent<Animator>().Play("maoxianqiu 5", -1, 0f);
        }
        if (this.gameObject.name == "7")
        {
            this.gameObject.GetComponent<Animator>().enabled = true;
            this.gameObject.GetComponent<Animator>().Play("maoxianqiu 6", -1, 0f);
        }
        SoundManager.Instance.PlayEffect(SoundName.click, 1f);
    }
}
