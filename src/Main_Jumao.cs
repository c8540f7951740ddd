/*
 * Drives the main object that feeds on a resource, grows, and spawns five tiers of "mao" objects,
 * keeping the counts, the live objects and the store labels in step. Each tier has a Vector3 whose
 * x is its type id (1 to 5), y the owned count and z the dispatched count, plus an ArrayList of
 * MaoXinXi records for its spawned objects. Buying a tier above the first consumes one idle object
 * of the tier below, then either spawns the bought tier or, on a chance roll, a huangmao instead.
 * Costs and chances come from GMmanager.jsonConfig tables keyed by count or growUp. Every spawn
 * also fills the Layout component's maoObj array, which initLayout periodically repacks by tier.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Main_Jumao : MonoBehaviour
{
    /// <summary>
    /// Prefabs indexed by tier minus one: index 0 is baimao and index 4 is huangmao, matching
    /// MaoXinXi.type minus one.
    /// </summary>
    public GameObject[] maoObj;
    public GameMain GMmanager;
    public ZHI mZhi;
    /// <summary>
    /// Scale captured in Start; every resize in detectionExpAlter is computed from it, so growth
    /// does not compound frame to frame.
    /// </summary>
    public Vector3 OldScale = new Vector3(0,0,0);
    /// <summary>
    /// Growth experience; it rises by one per Big() call and drives both the body scale and the
    /// jumao cost lookup.
    /// </summary>
    public int growUp = 1;
    /// <summary>
    /// Divisor for growth scaling; Start overwrites the initializer with 220, so that is the value
    /// in use after startup.
    /// </summary>
    public float BigNum = 300f;
    public float randNum = 0.5f;
    /// <summary>
    /// Tier vectors, reassigned in Start so that x becomes 1..5; y is incremented by the buy paths
    /// and z is refreshed by getChuzhengMao.
    /// </summary>
    public Vector3 baimao = new Vector3(0, 0, 0);
    public Vector3 heimao = new Vector3(1, 0, 0);
    public Vector3 lanmao = new Vector3(2, 0, 0);
    public Vector3 hongmao = new Vector3(3, 0, 0);
    public Vector3 huangmao = new Vector3(4, 0, 0);
    public XiaoHao mXiaohao = new XiaoHao();
    /// <summary>
    /// Each list holds one boxed MaoXinXi per live object of that tier; entries are copies, so
    /// changing a read-out struct does not change the list.
    /// </summary>
    public ArrayList baimaoList = new ArrayList();
    public ArrayList heimaoList = new ArrayList();
    public ArrayList lanmaoList = new ArrayList();
    public ArrayList hongmaoList = new ArrayList();
    public ArrayList huangmaoList = new ArrayList();
    /// <summary>
    /// Floor offset derived from the current scale by setdiPoi and pushed to Layout.
    /// </summary>
    public float diPoi;
    /// <summary>
    /// Z depth for the next spawned object; it drops by 0.1 per spawn so each new object is placed
    /// one step further along z than the previous one.
    /// </summary>
    public float layerAdd;
    /// <summary>
    /// Next write slot in Layout.maoObj; it only grows, while initLayout repacks the array from
    /// slot 0.
    /// </summary>
    public int maoSize;
    /// <summary>
    /// Scratch result of the last getChuzhengMao call.
    /// </summary>
    public int maoNum;
    /// <summary>
    /// Set from the jumao table's entry count once the config is loaded; Big() refuses when the
    /// current level reaches it.
    /// </summary>
    public int maxLevel;
    /// <summary>
    /// Per-object record: type is the prefab index plus one, style is 0 for an idle object or the
    /// spot number it was placed at, and isExe marks a dispatched object that the upgrade paths
    /// skip.
    /// </summary>
    public struct MaoXinXi
    {
        public int type;
        public int style;
        public GameObject obj;
        public bool isExe;
    }
    public struct XiaoHao
    {
        public int baimao;
        public int lanmao;
        public int heimao;
        public int hongmao;
        public int jumao;
    }
    /// <summary>
    /// ziyuan is the resource that each cost is checked against, and mao counts spawned objects so
    /// openMaojiao can react at set totals.
    /// </summary>
    public struct ZHI
    {
        public int ziyuan;
        public int mao;
    }
    /// <summary>
    /// Startup order matters: type ids and the base scale are fixed before initAndCreateAllMao
    /// spawns objects and resizes the body from OldScale.
    /// </summary>
    void Start () {
         baimao = new Vector3(1, 0, 0);
         heimao = new Vector3(2, 0, 0);
         lanmao = new Vector3(3, 0, 0);
         hongmao = new Vector3(4, 0, 0);
         huangmao = new Vector3(5, 0, 0);
        // Only x and y are copied, so OldScale.z is 0; only x and y are used when scaling.
        OldScale = new Vector3(gameObject.transform.localScale.x,gameObject.transform.localScale.y);
        mXiaohao.baimao =20;
        mXiaohao.heimao = 40;
        mXiaohao.lanmao = 80;
        mXiaohao.hongmao = 120;
        BigNum = 220f;
        // Starts the layout timer so the first FixedUpdate repack happens layoutTime seconds after
        // start.
        layoutTimeStart = Time.time;
        SoundManager.Instance.Init();
        // Each step sits in its own try so a failure in one (for example a missing "bg_map") does
        // not stop the later steps or the background music.
        try
        {
            GMmanager = GameObject.Find("bg_map").GetComponent<GameMain>();
        }
        catch
        {
        }
        try
        {
            GMmanager.initCloseAnima();
        }
        catch
        {
        }
        try
        {
            initAndCreateAllMao();
        }
        catch
        { }
        try
        {
            syncStoreShow();
        }
        catch
        {
        }
        SoundManager.Instance.PlayBGM(SoundName.cirmusic, 1);
    }
    void Update () {
        
    }
    void FixedUpdate()
    {
        // Retries the lookup each physics step while it is missing, because Start swallows a
        // failed Find.
        if (GMmanager == null)
        {
            GMmanager = GameObject.Find("bg_map").GetComponent<GameMain>();
        }

        // Repacks Layout.maoObj every layoutTime seconds (2 by default), resetting the timer
        // first.
        if (Time.time - layoutTimeStart > layoutTime)
        {
            layoutTimeStart = Time.time;
            initLayout();
        }
    }
    /// <summary>
    /// Runs after Update so the scale and floor position reflect growUp changes made during the
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        detectionExpAlter();
    }
    //经验判定 修改体型
    public void detectionExpAlter()
    {
        // growUp is an int but BigNum is a float, so the ratio is fractional: with growUp 22 and
        // BigNum 220, each axis becomes OldScale times 1.1.
        gameObject.transform.localScale = new Vector3(OldScale.x + OldScale.x * (growUp / BigNum), OldScale.y + OldScale.y * (growUp / BigNum));
        GameObject.Find("item_caocong").transform.localScale = new Vector3(0.1f + 0.1f* (growUp / BigNum), 0.1f+ 0.1f * (growUp / 200f));
        setdiPoi();
    }
    public void loadConsume()
    {
        for(int i = 1; i < GMmanager.jsonConfig.consume.Count;i++)
        {
            
            var obj = GMmanager.jsonConfig.consume[i.ToString()];
        }
    }
    /// <summary>
    /// Clamps the owned count to 1..100 and uses it as the string key into the consume table: count
    /// 0 reads row "1", 150 reads row "100". The heimao, lanmao and hongmao getters below follow
    /// the same pattern with their own column.
    /// </summary>
    public int getBaimaoNum()
    {
        int size = 0;
        if (baimao.y <= 100)
        {
            size = (int)baimao.y;
        }
        else
        {
            size = 100;
        }
        if (size == 0)
        {
            size = 1;
        }
        var obj = GMmanager.jsonConfig.consume[size.ToString()];
        return (int)obj["baimao"];
    }
    public int getHeimaoNum()
    {
        int size = 0;
        if (heimao.y <= 100)
        {
            size = (int)heimao.y;
        }
        else
        {
            size = 100;
        }
        if (size == 0)
        {
            size = 1;
        }
        var obj = GMmanager.jsonConfig.consume[size.ToString()];
        return (int)obj["heimao"];
    }
    public int getLanmaoNum()
    {
        int size = 0;
        if (lanmao.y <= 100)
        {
            size = (int)lanmao.y;
        }
        else
        {
            size = 100;
        }
        if (size == 0)
        {
            size = 1;
        }
        var obj = GMmanager.jsonConfig.consume[size.ToString()];
        return (int)obj["lanmao"];
    }
    public int getHongmaoNum()
    {
        int size = 0;
        if (hongmao.y <= 100)
        {
            size = (int)hongmao.y;
        }
        else
        {
            size = 100;
        }
        if (size == 0)
        {
            size = 1;
        }
        var obj = GMmanager.jsonConfig.consume[size.ToString()];
        return (int)obj["hongmao"];
    }
    /// <summary>
    /// Takes the count as a parameter so jilv can look up the chance row for any tier; only values
    /// above 100 and exactly 0 are adjusted.
    /// </summary>
    public int getHuangmaoNum(int size)
    {
        if (size > 100)
        {
            size = 100;
        }
        if (size == 0)
        {
            size = 1;
        }
        var obj = GMmanager.jsonConfig.consume[size.ToString()];
        return (int)obj["huangmao"];
    }
    /// <summary>
    /// Same clamp as the consume getters but over 1..400 and read from the jumao table keyed by
    /// growUp.
    /// </summary>
    public int getJumaoNum()
    {
        int size = 0;
        if ( growUp > 400)
        {
            size = 400;
        }
        else
        {
            size = growUp;
        }
        if (size == 0)
        {
            size = 1;
        }
        var obj = GMmanager.jsonConfig.jumao[size.ToString()];
        return (int)obj["jumao"];
    }
    
    /// <summary>
    /// Raises only the owned count of tier value+1; no object is spawned and nothing is saved.
    /// </summary>
    public void addMao(int value)
    {
        
        if (value == 0)
        {
            baimao.y += 1;
        }
        if(value == 1)
        {
            heimao.y += 1;
        }
        if (value == 2)
        {
            lanmao.y += 1;
        }
        if (value == 3)
        {
            hongmao.y += 1;
        }
        if (value == 4)
        {
            huangmao.y += 1;
        }
    }
    /// <summary>
    /// Spends resource on one step of growth: refuses when the cost is not strictly below
    /// mZhi.ziyuan or the level is at maxLevel, otherwise deducts the cost, adds one growUp, saves
    /// and plays a sound.
    /// </summary>
    public void Big()
    {
        int cost = getJumaoNum();
        if(cost >= mZhi.ziyuan)
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1);
            return;
        }
        // getCurLevel returns a Vector3 whose x is compared with maxLevel and whose z is compared
        // with the next growUp value.
        var level = GMmanager.getCurLevel();
       
        if (level.x == maxLevel)
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1);
            return;
        }
        // When the next growUp equals the level's z threshold, this step crosses a level, so the
        // level-up banner is shown before experience is added.
        if (level.z == growUp + 1)
        {
            if(level.x == maxLevel)
            {
                GameObject.Find("Canvas").transform.Find("LEVEL+1").GetComponent<Text>().text = "满级！";
            }
            else
            {
                GameObject.Find("Canvas").transform.Find("LEVEL+1").GetComponent<Text>().text = "等级+1！";
                SoundManager.Instance.PlayEffect(SoundName.shengjile, 1);
            }
            GameObject.Find("Canvas").transform.Find("LEVEL+1").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("LEVEL+1").GetComponent<Animator>().enabled = true;
            // Playing from normalized time 0 restarts the clip even if it ran before.
            GameObject.Find("Canvas").transform.Find("LEVEL+1").GetComponent<Animator>().Play("levelup", 0, 0f);

        }
        // Food is deducted only after all refusal checks have passed, so a refused call leaves
        // resources unchanged.
        gameObject.GetComponent<MaoMoudle>().reduceFood(cost);
        addGrowUpExp(1);
        GMmanager.saveData();
        SoundManager.Instance.PlayEffect(SoundName.chidongxi, 1);
    }
    public void ceshiAddGrow()
    {
        addGrowUpExp(1);
    }
    public void ceshiAddFood()
    {
        gameObject.GetComponent<MaoMoudle>().addFood(100);
    }
    /// <summary>
    /// Every derived view is refreshed here: scale, floor offset, title and store prices (the jumao
    /// price depends on growUp).
    /// </summary>
    public void addGrowUpExp(int addNum)
    {
        growUp = growUp + addNum;
        detectionExpAlter();
        setdiPoi();
        syncBiaoti();
        syncStoreShow();
    }
    public void syncBiaoti()
    {
        // Shows GMmanager.gameSize inside the fixed label text.
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("biaoti").transform.Find("xianshi").GetComponent<Text>().text = "第" + GMmanager.gameSize + "天";
    }
    /// <summary>
    /// Reward callback: grants food from growUp in whole steps of 38 because of integer division,
    /// times beishu; with growUp 80 and beishu 1 that is (1000 + 1000 * 2) * 1 = 3000.
    /// </summary>
    public void guanggaoJiangli()
    {
        int foodSize = (int)((1000 + 1000 * (growUp / 38)) * beishu);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jiangli").gameObject.SetActive(true);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jiangli").gameObject.GetComponent<Animator>().enabled = true;
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jiangli").gameObject.GetComponent<Animator>().Play("guanyuwomen");
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jangliguangbi").gameObject.SetActive(true);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jiangli").transform.Find("Text").gameObject.GetComponent<Text>().text = foodSize+"";
        gameObject.GetComponent<MaoMoudle>().addFood(foodSize);
    }
    /// <summary>
    /// Keeps the panel active so its closing clip can play, while the separate overlay object is
    /// hidden.
    /// </summary>
    public void closeJiangli()
    {
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jiangli").gameObject.SetActive(true);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jangliguangbi").gameObject.SetActive(false);
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jiangli").gameObject.GetComponent<Animator>().enabled = true;
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("jiangli").gameObject.GetComponent<Animator>().Play("guanyuwomen1");

    }
    /// <summary>
    /// Picks the ad path and sets beishu before showing the ad, because guanggaoJiangli reads
    /// beishu when the reward callback fires.
    /// </summary>
    public void kanGuanggao()
    {
        int guanggao = UnityEngine.Random.Range(0,1);
        if (guanggao == 0)
        {
            beishu = 1;
            AdManager.Instance.ShowRewardAd(guanggaoJiangli);
        }
        if (guanggao == 1)
        {
            beishu = 0.3f;
            AdManager.Instance.ShowInter();
        }
        
    }
    /// <summary>
    /// Lowest tier needs no input object; a successful jilv roll spawns a huangmao at this object's
    /// position instead, and that path does not deduct food.
    /// </summary>
    public void addBaimao() {
        int value = getBaimaoNum();
        if (value >= mZhi.ziyuan)
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1);
            return;
        }
        // The chance row is picked by the current baimao count, so the huangmao chance follows how
        // many are owned.
        if (jilv((int)baimao.y))
        {
            addHuangmao(gameObject.transform.position);
        }
        else
        {
            gameObject.GetComponent<MaoMoudle>().reduceFood(value);
            baimao.y += 1;
            // An empty Vector2 has x 0, which newMao treats as "no position" and replaces with
            // this object's position.
            newMao(0, new Vector2());
            GMmanager.saveData();
            SoundManager.Instance.PlayEffect(SoundName.jiazaiwancheng, 1);
        }
    }
    /// <summary>
    /// Upgrade path: checks cost, then consumes one idle baimao and spawns at its position;
    /// addLanmao and addHongmao repeat this for the next tiers with their own lists.
    /// </summary>
    public void addHeimao()
    {
        // Default spawn point if no idle object is found; overwritten by the consumed object's
        // position.
        Vector2 poi = gameObject.transform.position;
        int value = getHeimaoNum();
        if (value >= mZhi.ziyuan)
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1);
            return;
        }
        // Consumes the first white cat not dispatched (isExe false); if every white cat is
        // dispatched, the upgrade is refused.
        if (baimao.y - getChuzhengMao(1) >= 1)
        {
            for (int i = 0; i < baimaoList.Count; i++)
            {
                MaoXinXi obj = (MaoXinXi)baimaoList[i];
                if (obj.isExe)
                {
                    continue;
                }
                poi = new Vector2(obj.obj.transform.position.x, obj.obj.transform.position.y);
                Destroy(obj.obj);
                // Removing at i is followed by break, so the index shift after RemoveAt never
                // affects the loop.
                baimaoList.RemoveAt(i);
                baimao.y -= 1;
                mZhi.mao -= 1;
                gameObject.GetComponent<MaoMoudle>().deleteMaoSize(1);
                SoundManager.Instance.PlayEffect(SoundName.tisheng, 1);
                initLayout();
                break;
            }
        }
        else
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1);
            return;
        }
        // By this point the lower-tier object is already gone; on a successful roll a huangmao
        // replaces the bought object and no food is deducted.
        if (jilv((int)heimao.y))
        {
            addHuangmao(poi);
        }
        else
        {

           
            // Food is deducted only when the regular upgrade goes through.
            gameObject.GetComponent<MaoMoudle>().reduceFood(value);
            heimao.y += 1;
            newMao(1, poi);    
            GMmanager.saveData();
            

        }    

    }
    /// <summary>
    /// Same consume-then-roll sequence as addHeimao with heimao as input; poi starts at (0,0), so
    /// newMao falls back to this object's position only if no idle heimao was found.
    /// </summary>
    public void addLanmao()
    {
        int value = getLanmaoNum();
        Vector2 poi= new Vector2();
        if (value >= mZhi.ziyuan)
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1);
            return;
        }
        // Available input is owned minus dispatched; getChuzhengMao also refreshes heimao.z as a
        // side effect.
        if (heimao.y - getChuzhengMao(2) >= 1)
        {
            for (int i = 0; i < heimaoList.Count; i++)
            {
                MaoXinXi obj = (MaoXinXi)heimaoList[i];
                if (obj.isExe)
                {
                    continue;
                }
                poi = new Vector2(obj.obj.transform.position.x, obj.obj.transform.position.y);
                Destroy(obj.obj);
                heimaoList.RemoveAt(i);
                heimao.y -= 1;
                mZhi.mao -= 1;
                gameObject.GetComponent<MaoMoudle>().deleteMaoSize(1);
                SoundManager.Instance.PlayEffect(SoundName.tisheng, 1);
                initLayout();
                break;
            }
        }
        else
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1);
            return;
        }
        if (jilv((int)lanmao.y))
        {
           
            addHuangmao(poi);
        }
        else
        {
                   
            gameObject.GetComponent<MaoMoudle>().reduceFood(value);
            lanmao.y += 1;
            newMao(2, poi);
            GMmanager.saveData();
          
         
        }
    }
    public void addHongmao()
    {
        int value = getHongmaoNum();
        Vector2 poi = new Vector2();
        if (value >= mZhi.ziyuan)
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1);
            return;
        }
        // Consumes an idle lanmao; the roll uses the hongmao count for its chance row.
        if (lanmao.y - getChuzhengMao(3) >= 1)
        {
            for (int i = 0; i < lanmaoList.Count; i++)
            {
                MaoXinXi obj = (MaoXinXi)lanmaoList[i];
                if (obj.isExe)
                {
                    continue;
                }
                poi = new Vector2(obj.obj.transform.position.x, obj.obj.transform.position.y);
                Destroy(obj.obj);
                lanmaoList.RemoveAt(i);
                lanmao.y -= 1;
                mZhi.mao -= 1;
                gameObject.GetComponent<MaoMoudle>().deleteMaoSize(1);
                SoundManager.Instance.PlayEffect(SoundName.tisheng, 1);
                initLayout();
                break;
            }
        }        
        else
        {
            SoundManager.Instance.PlayEffect(SoundName.feifacaozuo, 1);
            return;
        }
        if (jilv((int)hongmao.y))
        {
            addHuangmao(poi);
        }
        else
        {

            gameObject.GetComponent<MaoMoudle>().reduceFood(value);
            hongmao.y += 1;
            newMao(3, poi);
            GMmanager.saveData();
            
        }
    }

    public void clickBeizi()
    {   
        SoundManager.Instance.PlayEffect(SoundName.chuzheng, 1);
    }
    public void clickPutong()
    {
        SoundManager.Instance.PlayEffect(SoundName.click, 1);

    }
    /// <summary>
    /// Shared by all roll outcomes: counts, spawns at poi, saves and repacks the layout at once
    /// instead of waiting for the timer.
    /// </summary>
    public void addHuangmao(Vector2 poi)
    {
        huangmao.y += 1;
        newMao(4, poi);
        GMmanager.saveData();
        initLayout();
    }
    /// <summary>
    /// Rolls against a percentage from the consume table's huangmao column for the given count.
    /// </summary>
    public Boolean jilv(int size)
    {
        // Integer Range returns 0..99, so a table value of 5 succeeds on 5 of 100 outcomes and a
        // value of 0 never succeeds.
        if (UnityEngine.Random.Range(0, 100) < getHuangmaoNum(size))
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    //用来同步显示在购买界面上的猫猫和猫粮数
    public void syncStoreShow()
    {
        // Resolves the store panel once and then reads each price label from the current counts.
        GameObject store = GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("store").gameObject;
        store.transform.Find("baimao").transform.Find("Text").gameObject.GetComponent<Text>().text = getBaimaoNum().ToString();
        store.transform.Find("heimao").transform.Find("Text").gameObject.GetComponent<Text>().text = getHeimaoNum().ToString();
        store.transform.Find("lanmao").transform.Find("Text").gameObject.GetComponent<Text>().text = getLanmaoNum().ToString();
        store.transform.Find("hongmao").transform.Find("Text").gameObject.GetComponent<Text>().text = getHongmaoNum().ToString();
        // At level 40 or above the jumao price label is replaced by fixed text and a larger font
        // instead of a number.
        if (GMmanager.getCurLevel().x >= 40)
        {
            store.transform.Find("jumaoshiyong").transform.Find("Text").GetComponent<Text>().text = "你已经很胖了, 不能再吃了";
            store.transform.Find("jumaoshiyong").transform.Find("Text").GetComponent<Text>().fontSize = 36;
        }
        else
        {
            store.transform.Find("jumaoshiyong").transform.Find("Text").gameObject.GetComponent<Text>().text = getJumaoNum().ToString();
        }
      

        // Shows the day's remaining dispatch allowance as daily size minus used size.
        store.transform.Find("chuzheng").transform.Find("Text").gameObject.GetComponent<Text>().text = (GMmanager.dayCZSize - GMmanager.curCZsize).ToString();
    }
    #region
    public void initAddmao(int mao,int style)
    {
        initNewMao(mao, style);
    }

    #endregion

    #region

    /// <summary>
    /// Spawns one object of prefab index mao from saved data: style above 0 places it at spot
    /// style-1 with itself as target and marks it dispatched; style 0 spawns at this object and
    /// walks to a random point.
    /// </summary>
    public void initNewMao(int mao,int style)
    {
        // Random target within ±1.5 on x and y; z stays 0.
        Vector3 terget =new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-1.5f, 1.5f));
        GameObject obj = Instantiate(maoObj[mao]);
        obj.name = "mao" + maoSize;
        obj.transform.SetParent(GameObject.Find("maoguanli").transform);
        if (style > 0)
        {
            obj.transform.position = new Vector3(GMmanager.zhipaiPoi[style - 1].x, GMmanager.zhipaiPoi[style - 1].y, layerAdd);
            obj.GetComponent<MaoMove>().setTerget(obj.transform.position);
            
        }
        else
        {
            obj.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, layerAdd);
            obj.GetComponent<MaoMove>().setTerget(terget);
        }
        // The movement limit scales with the body, so a larger body allows a wider range.
        obj.GetComponent<MaoMove>().setXianzhi(gameObject.transform.localScale.x * 1.5f);
        gameObject.GetComponent<MaoMoudle>().addMaoSize(1);
        mZhi.mao += 1;
        // Each spawn moves the next one 0.1 further along z, so objects get distinct depths.
        layerAdd -= 0.1f;
        MaoXinXi mce = new MaoXinXi();
        mce.style = style;
        
        mce.obj = obj;
        obj.GetComponent<MaoMove>().style = style;
        if (mce.style > 0)
        {
            obj.GetComponent<MaoMove>().isExe = 1;
            mce.isExe = true;
        }
        else
        {
            mce.isExe = false;
        }
        // type is stored as index plus one so it matches the tier x ids and the chuzhengdemao
        // types.
        mce.type = mao + 1;
        // Writes into the slot given by maoSize, which only increases; initLayout later packs the
        // array by tier.
        gameObject.GetComponent<Layout>().maoObj[maoSize] = obj;
        maoSize += 1;
        if (mao == 0)
        {
            baimaoList.Add(mce);
        }
        if (mao == 1)
        {
            heimaoList.Add(mce);
        }
        if (mao == 2)
        {
            lanmaoList.Add(mce);
        }
        if (mao == 3)
        {
            hongmaoList.Add(mce);
        }
        if (mao == 4)
        {
            huangmaoList.Add(mce);
        }
        // Checked after mZhi.mao was incremented, so reaching one of the set totals opens the
        // matching spot.
        openMaojiao();
    }
   /// <summary>
   /// Runtime spawn for the buy paths: always idle (style 0), with a fixed movement limit of 1.5;
   /// the caller has already raised the owned count.
   /// </summary>
   public void newMao(int mao , Vector2 pos)
    {
        Vector3 terget = new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-1.5f, 1.5f));
        GameObject obj = Instantiate(maoObj[mao]);
        obj.name = "mao" + maoSize;
        obj.transform.SetParent(GameObject.Find("maoguanli").transform);
        // x equal to 0 is the "no position" signal, so a real position with x exactly 0 is also
        // replaced by this object's position.
        if (pos.x == 0)
        {
            pos = gameObject.transform.position;
        }
        obj.transform.position = new Vector3(pos.x,pos.y, layerAdd);
        obj.GetComponent<MaoMove>().setTerget(terget);
        obj.GetComponent<MaoMove>().setXianzhi(1.5f);
        gameObject.GetComponent<MaoMoudle>().addMaoSize(1);
        mZhi.mao += 1;
        layerAdd -= 0.1f;
        MaoXinXi mce = new MaoXinXi();
        mce.style = 0;
        mce.obj = obj;
        mce.isExe = false;
        mce.type = mao + 1;
        gameObject.GetComponent<Layout>().maoObj[maoSize] = obj;
        maoSize += 1;
        if(mao == 0)
        {
            baimaoList.Add(mce);
        }
        if (mao == 1)
        {
            heimaoList.Add(mce);
            
        }
       if ( mao == 2)
        {
            lanmaoList.Add(mce);
        }
        if (mao == 3)
        {
            hongmaoList.Add(mce);
        }
        if (mao == 4)
        {
            huangmaoList.Add(mce);
        }
        // Refreshes store prices after the spawn; the caller's count increment comes before this
        // call, so the prices reflect the new count.
        syncStoreShow();
        openMaojiao();
    }
    /// <summary>
    /// Repacks Layout.maoObj from slot 0 in tier order, baimao first and huangmao last; slots past
    /// the total count keep their old contents.
    /// </summary>
    public void initLayout()
    {
        int index = 0;
        for (int i = 0; i < baimaoList.Count; i++)
        {
            MaoXinXi obj = (MaoXinXi)baimaoList[i];
            gameObject.GetComponent<Layout>().maoObj[index] = obj.obj;
            index++;
        }
        for (int i = 0; i < heimaoList.Count; i++)
        {
            MaoXinXi obj = (MaoXinXi)heimaoList[i];
            gameObject.GetComponent<Layout>().maoObj[index] = obj.obj;
            index++;
        }
        for (int i = 0; i < lanmaoList.Count; i++)
        {
            MaoXinXi obj = (MaoXinXi)lanmaoList[i];
            gameObject.GetComponent<Layout>().maoObj[index] = obj.obj;
            index++;
        }
        for (int i = 0; i < hongmaoList.Count; i++)
        {
            MaoXinXi obj = (MaoXinXi)hongmaoList[i];
            gameObject.GetComponent<Layout>().maoObj[index] = obj.obj;
            index++;
        }
        for (int i = 0; i < huangmaoList.Count; i++)
        {
            MaoXinXi obj = (MaoXinXi)huangmaoList[i];
            gameObject.GetComponent<Layout>().maoObj[index] = obj.obj;
            index++;
        }
    }
    /// <summary>
    /// Seconds between periodic layout repacks in FixedUpdate.
    /// </summary>
    public float layoutTime = 2.0f;
    public float layoutTimeStart;
    /// <summary>
    /// Reward multiplier read by guanggaoJiangli; kanGuanggao sets it before showing an ad.
    /// </summary>
    private float beishu = 0.5F;
    /// <summary>
    /// Uses exact equality, so each spot opens on the spawn that brings the total to 1, 5, 8, 12 or
    /// 15; during loading these are passed one by one as objects are recreated.
    /// </summary>
    public void openMaojiao()
    {
        if (mZhi.mao == 1)
        {
            addMaojiao(1);          
        }
        if (mZhi.mao == 5)
        {
            addMaojiao(2);
        }
        if (mZhi.mao == 8)
        {
            addMaojiao(3);
        }
        if (mZhi.mao == 12)
        {
            addMaojiao(4);
        }
        if (mZhi.mao == 15)
        {
            addMaojiao(5);
        }
    }
    /// <summary>
    /// Initializes the numbered spot under "bg_map" only once, using its isInit flag, then opens
    /// and plays it every time.
    /// </summary>
    public void addMaojiao(int num)
    {

        if (!GameObject.Find("bg_map").transform.Find("maojiao" + num).GetComponent<MaoJiao>().isInit)
        {
            GameObject.Find("bg_map").transform.Find("maojiao" + num).GetComponent<MaoJiao>().initMaojiao();
        }
        GameObject.Find("bg_map").transform.Find("maojiao" + num).GetComponent<MaoJiao>().open();
        GameObject.Find("bg_map").transform.Find("maojiao" + num).GetComponent<MaoJiao>().play();
        // Keeps the highest spot number reached, so reopening a lower spot never lowers it.
        GMmanager.maojiao = Mathf.Max(GMmanager.maojiao, num);
    }
    /// <summary>
    /// Load order: config JSON before loadData, and both before maxLevel and the tier counts are
    /// read and objects are recreated.
    /// </summary>
    public void initAndCreateAllMao()
    {

        GMmanager.initMain();
        GMmanager.jsonConfig.initJson();
        GMmanager.loadData();
        maxLevel = GMmanager.jsonConfig.jumao.Count;
        // Recreates tiers 1..5 from the loaded counts; the counts are not incremented here, only
        // mZhi.mao and maoSize.
        for (int i = 1; i <= 5; i++)
        {
            initNewBaimao(i);
        }
        syncBiaoti();
        setdiPoi();
        detectionExpAlter();
        // Ad setup sits in its own try so a failure there does not skip the final store sync.
        try
        {
            AdManager.Instance.Init();   //初始化广告
            AdManager.Instance.ShowBannerMed();
            AdManager.Instance.m_RewardVideoFinish = guanggaoJiangli;
        }
        catch
        {
        }
        syncStoreShow();

    }
    /// <summary>
    /// Works for any tier id 1..5: the first N objects, where N is the number of chuzhengdemao
    /// records with that type, are recreated as dispatched, and the rest as idle.
    /// </summary>
    public void initNewBaimao(int mao)
    {
        int zhipai = 0;
        for (int i = 0; i < GMmanager.chuzhengdemao.Count; i++)
        {
            GameMain.CZMaoXinXi obj = (GameMain.CZMaoXinXi)GMmanager.chuzhengdemao[i];
            if (obj.type == mao)
            {
                zhipai += 1;
            }

        }
        // With heimao.y 3 and two type-2 records, two objects get style 2 and one gets style 0.
        int value = 0;
        if (mao == 1)
        {
            value = (int)baimao.y;
        }
        if (mao == 2)
        {
            value = (int)heimao.y;
        }
        if (mao == 3)
        {
            value = (int)lanmao.y;
        }
        if (mao == 4)
        {
            value = (int)hongmao.y;
        }
        if (mao == 5)
        {
            value = (int)huangmao.y;
        }
        for (int i = 0; i < value; i++)
        {
            if (i < zhipai)
            {
                // A trip's dian is its type, so the cat stands at its own colour's trip spot.
                initAddmao((mao - 1), mao);
            }
            else
            {
                initAddmao((mao - 1), 0);
            }
        }

    }
    #endregion
    /// <summary>
    /// Offset is minus (half the x scale minus 0.25): a scale of 1.1 gives -(0.55 - 0.25) = -0.3.
    /// </summary>
    public void setdiPoi()
    {
        diPoi = -((gameObject.transform.localScale.x / 2) - 0.25f);
        gameObject.GetComponent<Layout>().diPoi = diPoi;
    }
    /// <summary>
    /// Counts the isExe entries in the list for tier id 1..5, stores the count in that tier's z,
    /// and returns it; any other id returns 0 without touching a vector.
    /// </summary>
    public float getChuzhengMao(int mao)
    {
        // Reset first because maoNum is a field shared across calls.
        maoNum = 0;
        if(mao == 1)
        {
            foreach (var item in baimaoList)
            {
                MaoXinXi value = (MaoXinXi)item;
                if (value.isExe)
                {
                    maoNum += 1;
                }
            }
            baimao.z = maoNum;
        }
        if (mao == 2)
        {
            foreach (var item in heimaoList)
            {
                MaoXinXi value = (MaoXinXi)item;
                if (value.isExe)
                {
                    maoNum += 1;
                }
            }
            heimao.z = maoNum;
        }
        if (mao == 3)
        {
            foreach (var item in lanmaoList)
            {
                MaoXinXi value = (MaoXinXi)item;
                if (value.isExe)
                {
                    maoNum += 1;
                }
            }
            lanmao.z = maoNum;
        }
        if (mao == 4)
        {
            foreach (var item in hongmaoList)
            {
                MaoXinXi value = (MaoXinXi)item;
                if (value.isExe)
                {
                    maoNum += 1;
                }
            }
            hongmao.z = maoNum;
        }
        if (mao == 5)
        {
            foreach (var item in huangmaoList)
            {
                MaoXinXi value = (MaoXinXi)item;
                if (value.isExe)
                {
                    maoNum += 1;
                }
            }
            huangmao.z = maoNum;
        }
        return maoNum;
    }
}
