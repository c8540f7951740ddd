/*
 * Drives a loading screen that advances a slider on every fixed step, fading the screen in while
 * the slider is low and out once it is full. Partway through the fade-out it activates the
 * destination screen once, chosen by type: 1 for Tanqiu, 2 for Main. When the screen is fully
 * transparent it saves GameMain data and destroys itself. setType and rukou pick the destination
 * and game mode beforehand, and initJiazai hides the screen being left.
 */
using UnityEngine;

public class jiazai : MonoBehaviour
{
    public GameObject jindutiao;
    public UnityEngine.UI.Slider slider;
    /// <summary>
    /// Entry mode, used only when type is 1. A value of 1 or 2 sets shooterSystem.gameType to the
    /// same number and passes true or false to setBiSaiInfo. Any other value sets neither.
    /// </summary>
    public int rukou = 0;
    /// <summary>
    /// Slider increase per fixed step, so going from 0 to 1 takes 200 steps.
    /// </summary>
    public float value = 5e-3f;
    public int type = 1;//1.全选界面 2.主界面

	// Use this for initialization
	void Start ()
    {
        jindutiao = transform.Find("Canvas").transform.Find("jiazaitiao").gameObject;
        slider = jindutiao.GetComponent<UnityEngine.UI.Slider>();
        
        SoundManager.Instance.PlayBGM(SoundName.jiazai);
        SoundManager.Instance.PlayEffect(SoundName.jiazaijinru);
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void FixedUpdate()
    {
        // While the slider is below 0.1, which is the first 20 steps, the sprite alpha and the
        // canvas alpha each rise by 0.1 per step.
        if (slider.value<0.1f)
        {
            Color alp2 = gameObject.GetComponent<SpriteRenderer>().color;
            alp2.a = alp2.a + 0.1f;
            gameObject.GetComponent<SpriteRenderer>().color = alp2;
            transform.Find("Canvas").GetComponent<CanvasGroup>().alpha += 0.1f;
        }
        if (slider.value<1)
        {
           
            slider.value += value;
            
        }

        // Once the slider is full, both alphas drop by 0.05 per step, so the canvas goes from 1 to
        // 0.9 in two steps and reaches 0 after 20.
        if (slider.value>=1)
        {
            Color alp = gameObject.GetComponent<SpriteRenderer>().color;
            alp.a = alp.a - 0.05f;
            gameObject.GetComponent<SpriteRenderer>().color = alp;
            transform.Find("Canvas").GetComponent<CanvasGroup>().alpha -= 0.05f;
            if(transform.Find("Canvas").GetComponent<CanvasGroup>().alpha <=0.9f)
            {
                if(type==1)
                {
                    // This fade-out block runs on every step below 0.9, so the active check makes
                    // the screen switch happen only once.
                    if (!GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").gameObject.active)
                    {
                        GameObject.Find("bg_map").GetComponent<GameMain>().initCloseAnima();//初始化界面关闭动画
                        GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").gameObject.SetActive(true);

                        if (rukou==1)
                        {
                            GameObject.Find("bg_map").GetComponent<GameMain>().setBiSaiInfo(true);
                            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").Find("mao").GetComponent<shooterSystem>().gameType = 1;
                        }
                        else if (rukou == 2)
                        {
                  
                            GameObject.Find("bg_map").GetComponent<GameMain>().setBiSaiInfo(false);


                            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").Find("mao").GetComponent<shooterSystem>().gameType = 2;
                        }
                        GameObject.Find("bg_map").GetComponent<GameMain>().cloceMaojiao();
                        GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").Find("mao").GetComponent<shooterSystem>().initGameStyle();
                        playWancheng();
                    }
                    
                }
                else if(type==2)
                {
                    if(!GameObject.Find("Main_t").transform.Find("Main").gameObject.active)
                        {
                        GameObject.Find("Main_t").transform.Find("Main").gameObject.SetActive(true);//开始界面
                        GameObject.Find("bg_map").GetComponent<GameMain>().initCloseAnima();//初始化界面关闭动画
                        GameObject.Find("bg_map").GetComponent<GameMain>().qingsuan();//场景清算 发放奖励

                        GameObject.Find("bg_map").GetComponent<GameMain>().openMaojiao();
                        
                        SoundManager.Instance.PlayBGM(SoundName.cirmusic);
                        playWancheng();
                    }
                  
                }
                
            }
            // Saving happens here, after the switch and just before the loader is destroyed.
            if (transform.Find("Canvas").GetComponent<CanvasGroup>().alpha <= 0)
            {
                GameObject.Find("bg_map").GetComponent<GameMain>().saveData();//保存初正猫和自动猫数据
                Destroy(gameObject);
            }
        }
    }
   
    public void playWancheng()
    {
        SoundManager.Instance.PlayEffect(SoundName.jiazaiwancheng);
    }

    public void setType(int t)
    {
        type = t;
    }

    /// <summary>
    /// Hides the screen the loader replaces: Main for type 1, Tanqiu for type 2. Call it after
    /// setType so the correct screen is hidden.
    /// </summary>
    public void initJiazai()
    {
        if(type==1)
        {
            GameObject.Find("Main_t").transform.Find("Main").gameObject.SetActive(false);//开始界面
        }
        if (type == 2)
        {
            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").gameObject.SetActive(false);
        }
    }
}
