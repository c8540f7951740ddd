/*
 * Runs a timed round and serves the ball scripts that call back into it. initGameStyle resets
 * state, builds the "qiu" container and scatters the first balls. FixedUpdate ends the round
 * through jieSuan at its deadline, updates the countdown, and switches to a 15-second phase once
 * fenshu reaches mbfenshu. It also fires on Z, plays countdown beeps and refills three shot slots.
 * shoot spends a slot and five points, liziSystem calls addFenshu and baozha, and jieSuan hands
 * the award to GameMain and destroys the container.
 */
using UnityEngine;

public class shooterSystem : MonoBehaviour
{
    public GameObject[] obj;
    public GameObject[] liziObj;
    public GameObject kuosan;
    public GameObject hebing;

    public int gameType;//1吞噬游戏 2坚持游戏
    public int fenshu;
    public int beishu;
    public int curQiu;
    public float gameTime = 0;//游戏时间
    /// <summary>
    /// Every deadline and countdown measures from startTime, set by initGameStyle and reset when
    /// mbfenshu is reached.
    /// </summary>
    public float startTime;
    public bool isJiesuan = false;
    public bool isShoot;
    public int jsfenshu;
    public int jsbeishu = 0;
    public int mbfenshu;
    public GameObject qiu;
    public GameObject GM;

    private GameObject Fenshu;

    public AudioSource sysMe;
    public float musicValue;

    public bool chaoshi = false;
    /// <summary>
    /// Extra seconds on the first deadline only; Start sets it to 1, overriding this 2.
    /// </summary>
    public float jiazaishijian=2;
    //子弹恢复单数
    //发射总控制器
    public Vector3 shootXZ = new Vector3();

    /// <summary>
    /// Set by hengping and cleared by shuping, so each 90-degree turn of "mao" is applied once.
    /// </summary>
    bool suo;

    // Use this for initialization
    void Start()
    {

        // Each component of shootXZ is one shot slot, usable at 1 or above and emptied to 0 when
        // spent.
        shootXZ = new Vector3(1, 1, 1);
        isShoot = true;
        musicValue = 1;
        jiazaishijian = 1;
        chaoshi = false;
        GameObject.Find("jiesuan").GetComponent<Animator>().enabled = false;
        initInstance();
    }
    //重新初始化一次，保证能获取到ui界面的物体，
    public void initInstance()
    {
        GM = GameObject.Find("bg_map");
     
        // Fenshu must be found before sysnDanyao runs through huifuDanyao in FixedUpdate; Start
        // and initGameStyle both call this.
        Fenshu = GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("Canvas").transform.Find("fenshu").gameObject;
        //引导相关
        playKey = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 倒计时操作
    /// 子弹恢复
    /// 
    /// 
    /// </summary>
    public void FixedUpdate()
    {
        // The first phase ends at gameTime + jiazaishijian with jieSuan(1), the later phase at
        // gameTime alone with jieSuan(0); isJiesuan stops repeats. With gameTime 180 and
        // jiazaishijian 1, the first phase ends 181 s after startTime.
        if (Time.time - startTime >= gameTime + jiazaishijian && !isJiesuan && !chaoshi)
        {
            
            isShoot = false;
            jieSuan(1);

        }
        if (Time.time - startTime >= gameTime  && !isJiesuan && chaoshi)
        {
            isShoot = false;
            jieSuan(0);

        }
        if((int)(jiazaishijian + gameTime - (Time.time - startTime))<=0)
        {
            GameObject.Find("time").GetComponent<UnityEngine.UI.Text>().text =0.ToString();

        }else
        {
            if(!chaoshi)
            GameObject.Find("time").GetComponent<UnityEngine.UI.Text>().text = ((int)(jiazaishijian + gameTime - (Time.time - startTime))).ToString();
            else
                GameObject.Find("time").GetComponent<UnityEngine.UI.Text>().text = ((int)(gameTime - (Time.time - startTime))).ToString();

        }

        // This happens once per round because chaoshi stays true until initGameStyle; the clock
        // restarts with 15 seconds and jiazaishijian no longer applies.
        if (fenshu>=mbfenshu && !chaoshi)
        {
            chaoshi = true;
            SoundManager.Instance.PlayEffect(SoundName.wanchengmubiao, 1.0f);
            startTime = Time.time;
            gameTime = 15;
        }
        if(Input.GetKeyUp(KeyCode.Z))
        {
            shoot();
        }


        overGamePlay();
    
        huifuDanyao();

    }

    public bool playKey = true;
    /// <summary>
    /// Steps 3, 2, 1, 0 as each beep plays, so each value beeps once and only after the previous
    /// one; initGameStyle resets it to 3.
    /// </summary>
    public short overTimePlay = 3;
    public void overGamePlay()
    {
      
        // shown follows the countdown: gameTime 180, jiazaishijian 1 and 178.4 s elapsed give
        // (int)2.6 = 2, the first beep.
        int shown = (int)((chaoshi ? 0 : jiazaishijian) + gameTime - (Time.time - startTime));
        if (shown == 2 && overTimePlay == 3)
        {
            overTimePlay = 2;
            SoundManager.Instance.PlayEffect(SoundName.daojishi, 1.0f);
        }
        if (shown == 1 && overTimePlay == 2)
        {
            overTimePlay = 1;
            SoundManager.Instance.PlayEffect(SoundName.daojishi, 1.0f);
        }
        if (shown == 0 && overTimePlay == 1)
        {
            overTimePlay = 0;
            SoundManager.Instance.PlayEffect(SoundName.daojishi, 1.0f);
        }
    }

    public void setTime(float time)
    {
        gameTime = time;
    }
    /// <summary>
    /// 初始化游戏类型
    /// </summary>
    public void initGameStyle()
    {//开始还需要重新初始化一次 

        initInstance();

        isShoot = true;
        isJiesuan = false;
        chaoshi = false;
        startTime = Time.time;
        // gameType 2 overwrites this with 10 below.
        fenshu = 50;
        beishu = 1;

        suo = false;
        sysnXianshi();
        // Every ball is parented here, so destroying this object in jieSuan or backMain clears the
        // round.
        qiu = new GameObject("qiu");
        qiu.transform.SetParent(GameObject.Find("Tanqiu").transform);

        // jieSuan divides jsbeishu by 100, so GameMain's value plus 100 becomes a factor above one
        // when that value is positive.
        jsbeishu = GM.GetComponent<GameMain>().getJSbeishu() + 100;

        GameObject.Find("yinyue").GetComponent<UnityEngine.UI.Slider>().value = GameObject.Find("bg_map").GetComponent<AudioSource>().volume;

        GameObject.Find("jiesuan").GetComponent<Animator>().enabled = false;
        shootXZ = new Vector3(1, 1, 1);

        closeShezhi();
        overTimePlay = 3;
        if (gameType == 1)
        {
            gameTime = 180;
            type1Init();
        }
        else if (gameType == 2)
        {
            type2Init();
            fenshu = 10;
            gameTime = 60;
        }


        // Integer Random.Range excludes its upper bound: 5 to 9 balls, the first always obj[0] and
        // later ones from obj[0] to obj[3], pushed by -5 to 4 per axis.
        int jishu = Random.Range(5, 10);
        int xuanzheqiuti = 0;
        for (int i = 0; i < jishu; i++)
        {
            GameObject temp = Instantiate(obj[xuanzheqiuti], new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 3.0f)), new Quaternion());
            temp.transform.SetParent(GameObject.Find("qiu").gameObject.transform);
            temp.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-5, 5), Random.Range(-5, 5)), ForceMode2D.Force);
            temp.GetComponent<liziSystem>().type = xuanzheqiuti;
            sysnXianshi();
            xuanzheqiuti = Random.Range(0, 4);

        }



    }


    /// <summary>
    /// Scatters 9 to 17 balls within 1.5 units of pos with pushes of -100 to 99 per axis, chosen as
    /// at round start.
    /// </summary>
    public void baozha(Vector3 pos)
    {
        {
            int jishu = Random.Range(9, 18);
            int xuanzheqiuti = 0;
            for (int i = 0; i < jishu; i++)
            {
                GameObject temp = Instantiate(obj[xuanzheqiuti], new Vector3(pos.x + Random.Range(-1.5f, 1.5f), pos.y + Random.Range(-1.5f, 1.5f)), new Quaternion());
                temp.transform.SetParent(GameObject.Find("qiu").gameObject.transform);
                temp.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100, 100), Random.Range(-100, 100)), ForceMode2D.Force);
                temp.GetComponent<liziSystem>().type = xuanzheqiuti;
                sysnXianshi();
                xuanzheqiuti = Random.Range(0, 4);

            }
        }
    }




    public void type1Init()
    {
      
        //这里放音乐
        SoundManager.Instance.PlayBGM(SoundName.tanqiubeijing, 1.0f);
    }

    public void type2Init()
    {
      
        //这里也是
        SoundManager.Instance.PlayBGM(SoundName.tanqiubeijing2, 1.0f);
    }


    

    /// <summary>
    /// Points are multiplied by beishu, which initGameStyle sets to 1.
    /// </summary>
    public void addFenshu(int num)
    {
        fenshu += num * beishu;
        sysnXianshi();
    }

    public void sysnXianshi()
    {
        GameObject.Find("fenshu").GetComponent<UnityEngine.UI.Text>().text = fenshu.ToString();
        GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("Canvas").Find("mubiao").GetComponent<UnityEngine.UI.Text>().text = mbfenshu.ToString() ;
    }

    public void shoot()
    {
        // isFashe runs before isShoot and may already empty a slot or show the clock; on failure
        // the feifacaozuo sound plays.
        if (!isFashe())
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1.0f);
            return;
        }
        if (!isShoot)
        {
            return;
        }

        Vector3 cuPos = gameObject.transform.position;
        GameObject temp = Instantiate(obj[curQiu], cuPos, new Quaternion());
        temp.transform.SetParent(GameObject.Find("qiu").gameObject.transform);
        Vector3 ms = gameObject.transform.Find("xian").gameObject.transform.Find("mubiao").transform.position;


        Vector3 cha = ms - cuPos;

        // With x before y the angle is measured from +y, and sine and cosine rebuild a unit
        // direction toward "mubiao": an offset of (3, 4) gives (0.6, 0.8) and a force of (60, 80).
        float angle = Mathf.Atan2(ms.x - cuPos.x, ms.y - cuPos.y);

        cha.y = Mathf.Cos(angle);
        cha.x = Mathf.Sin(angle);

        fenshu -= 5;
        temp.GetComponent<Rigidbody2D>().AddForce(new Vector2(cha.x * 100, cha.y * 100), ForceMode2D.Force);
        temp.GetComponent<liziSystem>().type = curQiu;


        sysnXianshi();
        SoundManager.Instance.PlayEffect(SoundName.fashe, 1.0f);
    }
    /// <summary>
    /// 子弹恢复
    /// </summary>
    public void huifuDanyao()
    {
        // Each step adds huifuNum to every slot at or below 1.03, so a slot can pass 1 slightly;
        // from 0 it takes 67 steps of 0.015 to reach 1.
        if (shootXZ.x <= 1.03f)
            shootXZ.x += huifuNum;
        if (shootXZ.y <= 1.03f)
            shootXZ.y += huifuNum;
        if (shootXZ.z <= 1.03f)
            shootXZ.z += huifuNum;


        sysnDanyao();

    }
    //返回是否能发射
    public bool isFashe()
    {
        // Shots are refused, and "clock" shown, in the last two seconds before the current
        // deadline: with gameTime 60 and jiazaishijian 1, from 59 s on.
        if (Time.time - startTime >= gameTime + (chaoshi ? 0 : jiazaishijian) - 2.0f)
        {

            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("Canvas").transform.Find("shoot").transform.Find("clock").gameObject.SetActive(true);

            return false;
        }

        // Slots are spent in order x, y, z; the first at 1 or more is emptied.
        if (shootXZ.x >= 1)
        {
            shootXZ.x = 0;

            return true;
        }
        if (shootXZ.y >= 1)
        {
            shootXZ.y = 0;

            return true;
        }
        if (shootXZ.z >= 1)
        {
            shootXZ.z = 0;

            return true;
        }
        sysnDanyao();
        return false;

    }
    public float huifuNum = 0.015f;

    public void sysnDanyao()
    {
        Fenshu.transform.Find("paodan1").GetComponent<UnityEngine.UI.Image>().fillAmount = shootXZ.x;
        Fenshu.transform.Find("paodan2").GetComponent<UnityEngine.UI.Image>().fillAmount = shootXZ.y;
        Fenshu.transform.Find("paodan3").GetComponent<UnityEngine.UI.Image>().fillAmount = shootXZ.z;
    }

    /// <summary>
    /// type 1 means the first phase ran out and type 0 means the 15-second phase ended; both show
    /// the panel, set GameMain.getAward and destroy the balls.
    /// </summary>
    public void jieSuan(int type)
    {
        int zhongjianjieguo = 0;
        closeShezhi();
        GameObject shuliang = GameObject.Find("jiesuanshuliang").gameObject;
        GameObject.Find("jiesuan").GetComponent<Animator>().enabled = true;
        GameObject.Find("jiesuan").GetComponent<Animator>().Play("Normal");//设置动画状态为开始
        if (gameType == 2)
        {
            // This only matters for type 0, since type 1 replaces jsbeishu with 60.
            jsbeishu *= 10;
        }

        if (type == 1)
        {
            GameObject.Find("jiesuan").transform.Find("mianban").transform.Find("chenggong").gameObject.SetActive(false);
            GameObject.Find("jiesuan").transform.Find("mianban").transform.Find("shibai").gameObject.SetActive(true);
            jsbeishu = 60;
            // The type 1 award is 60 percent of mbfenshu, truncated: 200 gives 120.
            zhongjianjieguo = (int)(mbfenshu * (jsbeishu / 100.0f));
        }
        isJiesuan = true;


        if (type == 0)
        {
            GameObject.Find("jiesuan").transform.Find("mianban").transform.Find("chenggong").gameObject.SetActive(true);
            GameObject.Find("jiesuan").transform.Find("mianban").transform.Find("shibai").gameObject.SetActive(false);

            // mbfenshu plus the excess scaled by jsbeishu percent: mbfenshu 200, fenshu 260 and
            // jsbeishu 150 give 200 + 60 × 1.5 = 290.
            zhongjianjieguo = (int)((mbfenshu) + (fenshu - mbfenshu) * (jsbeishu / 100.0f));
        }

        // This is negative when the round ends below mbfenshu.
        shuliang.transform.Find("zongfen").GetComponent<UnityEngine.UI.Text>().text = (fenshu - mbfenshu).ToString();
        shuliang.transform.Find("baifenbi").GetComponent<UnityEngine.UI.Text>().text = jsbeishu.ToString();//倍数
        shuliang.transform.Find("shuliang").GetComponent<UnityEngine.UI.Text>().text = mbfenshu.ToString();//金额
        shuliang.transform.Find("jiesuanfenshu").GetComponent<UnityEngine.UI.Text>().text = zhongjianjieguo.ToString();

        GM.GetComponent<GameMain>().getAward = zhongjianjieguo;

        SoundManager.Instance.PlayBGM(SoundName.jiesuan, 1.0f);
        SoundManager.Instance.PlayEffect(SoundName.shengli, 1.0f);

        if (gameType == 1)
        {
            GM.GetComponent<GameMain>().addGameSize();
        }

        GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("Canvas").transform.Find("shoot").transform.Find("clock").gameObject.SetActive(false);
        Destroy(qiu);


    }

    public void backMain()
    {


        if (GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("Canvas").transform.Find("shezhiback").gameObject.active)
        {
            closeShezhi();
        }

        // Playing "Normal" at time 0 and forcing Update(0) returns the panel to its first frame
        // before the Animator is disabled.
        GameObject.Find("jiesuan").GetComponent<Animator>().Play("Normal", -1, 0f);  //动画回归初始状态
        GameObject.Find("jiesuan").GetComponent<Animator>().Update(0f);
        GameObject.Find("jiesuan").GetComponent<Animator>().enabled = false;

        GameObject.Find("bg_map").GetComponent<GameMain>().jiazaijiemian(2, false);

        Destroy(qiu);//因为代码特殊，要删除头再加载
    }
    //设置时间戳
    public void setGameTime(float time)
    {
        gameTime = time;
    }

    /// <summary>
    /// openShezhi and closeShezhi drive the same "shezhi" Animator with opposite clips and toggle
    /// "shezhiback" to match.
    /// </summary>
    public void openShezhi()
    {
        GameObject.Find("shezhi").GetComponent<Animator>().enabled = true;
        GameObject.Find("shezhi").GetComponent<Animator>().Play("shezhimianbanAnima");//设置动画状态为开始
        GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("Canvas").transform.Find("shezhiback").gameObject.SetActive(true);

        SoundManager.Instance.PlayEffect(SoundName.zhanting, 1.0f);

    }

    public void closeShezhi()
    {
        GameObject.Find("shezhi").GetComponent<Animator>().enabled = true;
        GameObject.Find("shezhi").GetComponent<Animator>().Play("shezhimianbandaobo");//设置动画状态为关闭
        GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("Canvas").transform.Find("shezhiback").gameObject.SetActive(false);

    }

    public void yinlianggaibian()
    {

        // One slider sets music and effect volume to the same value.
        SoundManager.Instance.m_ASBGM.volume = GameObject.Find("yinyue").GetComponent<UnityEngine.UI.Slider>().value;
        SoundManager.Instance.m_ASEffect.volume = GameObject.Find("yinyue").GetComponent<UnityEngine.UI.Slider>().value;

    }

    /// <summary>
    /// Turns "mao" 90 degrees clockwise to (-2, 1.4); suo blocks a second turn until shuping undoes
    /// it with +90 and (0, -1.6).
    /// </summary>
    public void hengping()
    {
        if (!suo)
        {
            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("mao").transform.localPosition = new Vector3(-2, 1.4f);
            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("mao").transform.Rotate(new Vector3(0, 0, -90));
            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("Canvas").GetComponent<Animator>().Play("genghuan2");
            suo = true;
        }
    }

    public void shuping()
    {

        if (suo)
        {
            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("mao").transform.localPosition = new Vector3(0, -1.6f);
            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("mao").transform.Rotate(new Vector3(0, 0, 90));
            GameObject.Find("Tanqiu_t").transform.Find("Tanqiu").transform.Find("Canvas").GetComponent<Animator>().Play("genghuan1");
            suo = false;

        }
    }
}
