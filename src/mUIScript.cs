/*
 * Drives the main screen's settings panel, hint board, store and about page. Its button handlers
 * show, hide and animate UI objects, play effects through SoundManager.Instance, and pass
 * purchases and ads on to other components. Start caches the Content transform, the jumao object
 * and the GameMain on bg_map, so every handler depends on Start having run first. The settings
 * panel slides in FixedUpdate, driven by the isopen and isRun pair that openShezhi and closeShezhi
 * set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class mUIScript : MonoBehaviour
{
    /// <summary>
    /// 0 means closed, 1 open or opening, and 2 closing; FixedUpdate sets 2 back to 0 when the
    /// closing slide ends.
    /// </summary>
    public int isopen;
    /// <summary>
    /// True while a slide is under way; the state-changing branches of openShezhi and closeShezhi
    /// do nothing until it is false again.
    /// </summary>
    public bool isRun;
    public Transform _openPoi;
    public GameObject jumaoObj;
    public GameMain GMObj;
    /// <summary>
    /// Not a point: x holds the open y position of Content and y its closed y position. Start
    /// overwrites both values.
    /// </summary>
    public Vector2 target=new Vector2(0,0);
    /// <summary>
    /// openTishiban indexes this array with type minus 1, so type 5 needs at least five sprites.
    /// </summary>
    public Sprite[] tishipai;

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find returns only active objects, so these three must be active when Start
        // runs.
        _openPoi = GameObject.Find("Content").transform;
        jumaoObj = GameObject.Find("jumao");
        GMObj = GameObject.Find("bg_map").GetComponent<GameMain>();
        target.x = 1550;
        target.y = 525.1f;
        GMObj.initCloseAnima();
    }

    // Update is called once per frame
    void Update()
    {
      

    }
    private void FixedUpdate()
    {
        if (isopen==1&&isRun)
        {
            Vector3 pos = _openPoi.localPosition;
          
            // Lerp(target, current, t) returns target + (current - target) * t, so each step keeps
            // a fraction t of the remaining gap. With the default 0.02 s fixed step, t is 0.6002:
            // going from 525.1 to 1550, the gap of 1024.9 shrinks to about 615, then 369, and so
            // on until it is under 0.1.
            pos.y = Mathf.Lerp(target.x, _openPoi.localPosition.y, 30.01f * Time.deltaTime);
            _openPoi.localPosition = pos;
            if (Mathf.Abs(_openPoi.localPosition.y- target.x) < 0.1f)
            {
                // isopen stays 1, which openShezhi reads as open, so the next tap closes the
                // panel.
                isRun = false;
            }
        }
        if (isopen == 2 && isRun)
        {
            Vector3 pos = _openPoi.localPosition;
            pos.y = Mathf.Lerp(target.y,_openPoi.localPosition.y ,30.01f * Time.deltaTime);
            _openPoi.localPosition = pos;
            // The closing threshold of 0.01 is tighter than the opening 0.1. Reaching it ends the
            // close with isopen 0.
            if (Mathf.Abs(_openPoi.localPosition.y-target.y)<0.01f)
            {
                isopen = 0;
                isRun = false;
            }
        }
    }
    public void openShezhi()
    {
        // The first branch sets isRun, so the second branch cannot also run in the same call: one
        // tap either opens or closes. While a slide runs, neither branch applies and only the
        // sound plays.
        if (isopen != 1 && !isRun)
        {
            GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("shezhiback").gameObject.SetActive(true);
            isopen = 1;
            isRun = true;
            // Refreshes the weight, level and lock shown in the panel before it slides into view.
            gengxinJiemian();
            GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("dian2").gameObject.SetActive(false);


        }
        if (isopen == 1&&!isRun)
        {
            GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("shezhiback").gameObject.SetActive(false);
            GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("dian2").gameObject.SetActive(true);
            isopen = 2;
            isRun = true;
        }

        SoundManager.Instance.PlayEffect(SoundName.zhanting, 1f);
    }
    public void closeShezhi()
    {
        // Starts a close from any idle state, even when the panel is already closed. In that case
        // the slide ends at the first step if Content is already within 0.01 of the closed
        // position. dian2 and the sound still fire during a running slide.
        if (isRun==false)
        {
            isopen = 2;
            isRun = true;
        }
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("dian2").gameObject.SetActive(true);
        SoundManager.Instance.PlayEffect(SoundName.zhanting, 1f);
    }
    public void openTishiban(int type)
    {
        // Transform.Find also finds inactive children, so the hidden board can be reached, as long
        // as the Main object itself is active.
        GameObject tishiban = GameObject.Find("Main").transform.Find("Canvas").transform.Find("tishiban_da").gameObject;

        // type 1 to 5 selects tishipai[type - 1]; any other value leaves the sprite that was shown
        // before.
        if (type == 1)
        {
            tishiban.GetComponent<Image>().sprite = tishipai[0];
        }
       
        if (type == 2)
        {
            tishiban.GetComponent<Image>().sprite = tishipai [1];
        }
        if (type == 3)
        {
            tishiban.GetComponent<Image>().sprite = tishipai[2];
        }
        if (type == 4)
        {
            tishiban.GetComponent<Image>().sprite = tishipai[3];
        }
        if (type == 5)
        {
            tishiban.GetComponent<Image>().sprite = tishipai[4];
        }
        tishiban.SetActive(true);
        // Enabled before Play so the clip runs even if the Animator had been turned off.
        tishiban.GetComponent<Animator>().enabled =true;
  
        tishiban.GetComponent<Animator>().Play("tishiban_chuxian");
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("tishiban_back").gameObject.SetActive(true);

        SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1f);
    }

    public void closeTishiban()
    {
        GameObject tishiban = GameObject.Find("Main").transform.Find("Canvas").transform.Find("tishiban_da").gameObject;
        // Set active rather than hidden, because the closing clip needs an active object to play
        // on.
        tishiban.SetActive(true);
        tishiban.GetComponent<Animator>().enabled = true;
        tishiban.GetComponent<Animator>().Play("tishiban_guanbi");
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("tishiban_back").gameObject.SetActive(false);

        SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1f);
    }
    public void gengxinJiemian()
    {

        // Order matters: gengxinTizhong writes the tizhong text that gengxinOtherGameClock then
        // parses.
        gengxinTizhong();
        gengxinEX();
        gengxinOtherGameClock();
    }
    public void gengxinOtherGameClock()
    {
        // The lock opens when the displayed weight is above 5, that is, when growUp / (BigNum -
        // 100) is above 3. float.Parse throws if the text is not a number. The else branch only
        // sets isOpen and does not call oCLock, so the background's visibility is left unchanged.
        if (float.Parse(this.gameObject.transform.Find("Content").transform.Find("tizhong").GetComponent<Text>().text)>5)
        {
            this.gameObject.transform.Find("Content").transform.Find("otherGame").GetComponent<otherGameLock>().isOpen = true;
            GameObject.Find("shezhi").transform.Find("Content").transform.Find("otherGame").transform.Find("background").gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.transform.Find("Content").transform.Find("otherGame").GetComponent<otherGameLock>().isOpen = false;
        }
    }
    public void gengxinEX()
    {
        // The vector is used as x = level number, y = growUp at the start of that level, and z =
        // growUp at its end.
        Vector3 level=GMObj.getCurLevel();
       

        this.gameObject.transform.Find("Content").transform.Find("level").gameObject.GetComponent<Text>().text = level.x.ToString() + "级";
        // Guards the division below: a range whose int cast is 0, which includes any width under
        // 1, shows a full bar. Otherwise, with y 10, z 30 and growUp 25, the bar shows (25 - 10) /
        // 20 = 0.75.
        if ((int)(level.z-level.y)==0)
        {
            this.gameObject.transform.Find("Content").transform.Find("level").transform.Find("exp").GetComponent<Slider>().value
              = 1;
        }
        else
        {
            this.gameObject.transform.Find("Content").transform.Find("level").transform.Find("exp").GetComponent<Slider>().value
             = (jumaoObj.GetComponent<Main_Jumao>().growUp - level.y) / (level.z - level.y);
        }
        


    }
    public void gengxinTizhong()
    {
        // Weight = 2 + growUp / (BigNum - 100); growUp 60 and BigNum 120 give 2 + 60 / 20 = 5. The
        // result is written as float text so gengxinOtherGameClock can parse it back.
        float shengjizhi = GameObject.Find("jumao").GetComponent<Main_Jumao>().growUp;
        float bigNum = GameObject.Find("jumao").GetComponent<Main_Jumao>().BigNum;
        this.gameObject.transform.Find("Content").transform.Find("tizhong").gameObject.GetComponent<Text>().text =
            (2+shengjizhi/(bigNum-100)).ToString();

    }
    public void musicValue(float value)
    {
        // One value drives both sources, and every call saves through GameMain.
        SoundManager.Instance.m_ASBGM.volume=value;
        SoundManager.Instance.m_ASEffect.volume = value;
        GMObj.saveData();
    }
    public void openStore()
    {
        // Each uiMove.open picks its target by the object's name, so these object names must match
        // the names uiMove checks for.
        GameObject.Find("store").transform.Find("lanmao").GetComponent<uiMove>().open();
        GameObject.Find("store").transform.Find("baimao").GetComponent<uiMove>().open();
        GameObject.Find("store").transform.Find("hongmao").GetComponent<uiMove>().open();
        GameObject.Find("store").transform.Find("heimao").GetComponent<uiMove>().open();
      
        GameObject.Find("chuzheng").GetComponent<uiMove>().open();

        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("store").transform.Find("jumaoshiyong").gameObject.SetActive(true);
        // The button is both hidden and made non-interactable; cloceStore undoes both.
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jumaoButton").gameObject.SetActive(false);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jumaoButton").GetComponent<Button>().interactable = false;
        // At growUp 40 or more, the trial label shows a fixed message in place of its current
        // text.
        if (jumaoObj.GetComponent<Main_Jumao>().growUp>=40)
        {
            GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("store").transform.Find("jumaoshiyong").transform.Find("Text").GetComponent<Text>().text = "你已经很胖了";

        }
        GameObject can = GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").gameObject;
        // Activated here by path. cloceStore later finds storeBack with GameObject.Find, which
        // works only while it is active.
        can.transform.Find("storeBack").gameObject.SetActive(true);
        SoundManager.Instance.PlayEffect(SoundName.jumaoclick, 1f);
        jumaoObj.GetComponent<Main_Jumao>().syncStoreShow();
    }
    public void cloceStore()
    {
        GameObject.Find("store").transform.Find("lanmao").GetComponent<uiMove>().close();
        GameObject.Find("store").transform.Find("baimao").GetComponent<uiMove>().close();
        GameObject.Find("store").transform.Find("hongmao").GetComponent<uiMove>().close();
        GameObject.Find("store").transform.Find("heimao").GetComponent<uiMove>().close();
        GameObject.Find("chuzheng").GetComponent<uiMove>().close();
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("store").transform.Find("jumaoshiyong").gameObject.SetActive(false);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jumaoButton").gameObject.SetActive(true);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jumaoButton").GetComponent<Button>().interactable = true;
        // Global lookup: if storeBack is already inactive, Find returns null and this line throws,
        // so cloceStore must follow openStore.
        GameObject.Find("storeBack").SetActive(false);
        SoundManager.Instance.PlayEffect(SoundName.click, 1f);
    }
    public void getBaimao()
    {
       
        jumaoObj.GetComponent<Main_Jumao>().addBaimao();
    }
    public void getHeimao()
    {

        jumaoObj.GetComponent<Main_Jumao>().addHeimao();
        SoundManager.Instance.PlayEffect(SoundName.jiazaiwancheng, 1f);
    }
    public void getLanmao()
    {
        jumaoObj.GetComponent<Main_Jumao>().addLanmao();
        SoundManager.Instance.PlayEffect(SoundName.jiazaiwancheng, 1f);
    }
    public void getHongmao()
    {
        jumaoObj.GetComponent<Main_Jumao>().addHongmao();
        SoundManager.Instance.PlayEffect(SoundName.jiazaiwancheng, 1f);
    }
    public void pinglun()
    {
        AdManager.Instance.ShowInter();
        clickAudio();
      
    }
    public void clocePinglun()
    {
        clickAudio();
        
    }
    public void clickAudio()
    {
        SoundManager.Instance.PlayEffect(SoundName.jiazaiwancheng, 1f);
    }

    public void openGuanyuwomen()
    {
        // Activated by path first because GameObject.Find on the next lines finds only active
        // objects; in the other order those lookups would return null.
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("guanyuwomen").gameObject.SetActive(true);
        GameObject.Find("guanyuwomen").GetComponent<Animator>().enabled = true;
        GameObject.Find("guanyuwomen").GetComponent<Animator>().Play("guanyuwomen");
        SoundManager.Instance.PlayEffect(SoundName.zhanting, 1f);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("guangyuwomenguanbi").gameObject.SetActive(true);

     

    }
    public void closeGuanyuwomen()
    {
        // Kept active so the Animator can play the closing clip guanyuwomen1; the close button is
        // hidden instead.
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("guanyuwomen").gameObject.SetActive(true);
        GameObject.Find("guanyuwomen").GetComponent<Animator>().enabled = true;
        GameObject.Find("guanyuwomen").GetComponent<Animator>().Play("guanyuwomen1");
   
        SoundManager.Instance.PlayEffect(SoundName.zhanting, 1f);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("guangyuwomenguanbi").gameObject.SetActive(false);


    }
}
