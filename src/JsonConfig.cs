/*
 * Loads four JSON config tables from Resources, and saves and restores game progress as
 * Base64-encoded UTF-8 JSON files in the persistent data folder. initJson fills the JsonData
 * fields once. writeMaoXinxi and loadMaoXinxi carry cat growth, resource, sound volumes and
 * GameMain counters, while writeCZMaoXinxi and loadCZMaoXinxi carry GameMain's chuzhengdemao list.
 * The save and load methods locate their target objects by scene path, so those objects must exist
 * when they run. WriteFile and ReadFile are the shared storage layer, and a missing file or a read
 * error yields an empty string.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class JsonConfig : MonoBehaviour
{
    /// <summary>
    /// These four fields hold the parsed contents of the matching files under Resources/Config and
    /// stay null until initJson has run.
    /// </summary>
    public JsonData boll_award;
    public JsonData consume;
    public JsonData jumao;
    public JsonData experience;
    /// <summary>
    /// Set only after all four tables have parsed, so later calls to initJson do nothing.
    /// </summary>
    public bool isInit = false;

	// Use this for initialization
	void Start ()
    {
        initJson();
	}
	
    public void initJson()
    {
        if (!isInit)
        {
            TextAsset jsonText = (TextAsset)Resources.Load("Config/boll_award");
            string theJson = jsonText.text;
            boll_award = JsonMapper.ToObject(theJson);
            
            jsonText = (TextAsset)Resources.Load("Config/consume");
            theJson = jsonText.text;
            consume = JsonMapper.ToObject(theJson);


            jsonText = (TextAsset)Resources.Load("Config/jumao");
            theJson = jsonText.text;
            jumao = JsonMapper.ToObject(theJson);


            jsonText = (TextAsset)Resources.Load("Config/experience");
            theJson = jsonText.text;
            experience = JsonMapper.ToObject(theJson);


            isInit = true;
        }
    }
   
	// Update is called once per frame
	void Update () {
		
	}

    public void loadTanqiuConfig()
    {
    }

    //保存猫咪属性
    public void writeMaoXinxi()
    {

        // The cat component is found through the Main_t/Main/jumao path on every call.
        // GameObject.Find only finds active objects, so Main_t must be active when this runs.
        Main_Jumao maobill = GameObject.Find("Main_t").transform.Find("Main").transform.Find("jumao").GetComponent<Main_Jumao>();
        JsonData ss = new JsonData();
        ss["growUp"] = maobill.growUp;
        ss["ziyuan"] = maobill.mZhi.ziyuan;
        // Volumes are stored as integers scaled by 10000, so 0.75 becomes 7500 and loadMaoXinxi
        // divides by 10000f to get 0.75 back. The int cast drops any digits past the fourth
        // decimal.
        ss["bgm"] = (int)(SoundManager.Instance.m_ASBGM.volume * 10000);
        ss["effect"] = (int)(SoundManager.Instance.m_ASEffect.volume * 10000);
        ss["isOnePlay"] = GetComponent<GameMain>().isOnePlay;
        ss["preChushihua"] =GetComponent<GameMain>().gameTime;
        ss["gamesize"] = GetComponent<GameMain>().gameSize;
        ss["todayPlay"] = GetComponent<GameMain>().curCZsize;

        // Each cat colour gets a nested object: len comes from the y component of its vector, and
        // czlen comes from getChuzhengMao with indices 1 to 5 in the order baimao, heimao, lanmao,
        // hongmao, huangmao.
        ss["baimao"] = new JsonData();
        ss["baimao"]["len"] = (int) maobill.baimao.y;
        ss["baimao"]["czlen"] = (int)maobill.getChuzhengMao(1);
        ss["heimao"] = new JsonData();
        ss["heimao"]["len"] = (int)maobill.heimao.y;
        ss["heimao"]["czlen"] = (int)maobill.getChuzhengMao(2);
        ss["lanmao"] = new JsonData();
        ss["lanmao"]["len"] = (int)maobill.lanmao.y;
        ss["lanmao"]["czlen"] = (int)maobill.getChuzhengMao(3);
        ss["hongmao"] = new JsonData();
        ss["hongmao"]["len"] = (int)maobill.hongmao.y;
        ss["hongmao"]["czlen"] = (int)maobill.getChuzhengMao(4);
        ss["huangmao"] = new JsonData();
        ss["huangmao"]["len"] = (int)maobill.huangmao.y;
        ss["huangmao"]["czlen"] = (int)maobill.getChuzhengMao(5);

        string ssw = ss.ToJson();//转到json
        // The key "MaoXinxi" must match the one read in loadMaoXinxi.
        WriteFile("MaoXinxi", ssw);
    }

    /// <summary>
    /// Resets growth, the resource count, and the y and z components of all five cat vectors to
    /// zero. It is the fallback when no saved cat data is found, and it leaves sound and GameMain
    /// values unchanged.
    /// </summary>
    public void initMaoXinxi()
    {
        Main_Jumao maobill = GameObject.Find("Main_t").transform.Find("Main").transform.Find("jumao").GetComponent<Main_Jumao>();
        maobill.growUp = 0;
        maobill.mZhi.ziyuan = 0;
        maobill.baimao.y = 0;
        maobill.baimao.z = 0;
        maobill.heimao.y = 0;
        maobill.heimao.z = 0;
        maobill.lanmao.y = 0;
        maobill.lanmao.z = 0;
        maobill.hongmao.y = 0;
        maobill.hongmao.z = 0;
        maobill.huangmao.y = 0;
        maobill.huangmao.z = 0;
        
    }

    //加载猫咪属性
    public void loadMaoXinxi()
    {
        Main_Jumao maobill = GameObject.Find("Main_t").transform.Find("Main").transform.Find("jumao").GetComponent<Main_Jumao>();
        JsonData ss = JsonMapper.ToObject(ReadFile("MaoXinxi"));
        // A parsed object without growUp counts as no save, so cat values are reset and everything
        // else keeps its current state.
        if (!((IDictionary)ss).Contains("growUp"))
        {
            initMaoXinxi();
            return;
        }
        // Keys and their integer types must match what writeMaoXinxi writes, or the casts fail.
        maobill.growUp = (int)ss["growUp"];
        maobill.mZhi.ziyuan = (int)ss["ziyuan"];
        GetComponent<GameMain>().isOnePlay = (int)ss["isOnePlay"];
        GetComponent<GameMain>().gameTime = (int)ss["preChushihua"];
        GetComponent<GameMain>().gameSize = (int)ss["gamesize"];
        GetComponent<GameMain>().curCZsize = (int)ss["todayPlay"];
 
        int vbgm = (int)ss["bgm"];
        int veffect = (int)ss["effect"];

        SoundManager.Instance.m_ASBGM.volume = vbgm / 10000f;
        SoundManager.Instance.m_ASEffect.volume = veffect / 10000f;
        // Only the music slider is synced to the loaded volume; the effect volume is applied to
        // its audio source alone.
        GameObject.Find("Main_t").transform.Find("Main").transform.Find("Canvas").transform.Find("shezhi").transform.Find("Content").transform.Find("me").transform.Find("music").GetComponent<UnityEngine.UI.Slider>().value= SoundManager.Instance.m_ASBGM.volume;

        JsonData sa = ss["baimao"];
        maobill.baimao.y = (int)sa["len"];
        // The saved czlen goes into the z component, beside len in y.
        maobill.baimao.z = (int)sa["czlen"];

        sa = ss["heimao"];
        maobill.heimao.y = (int)sa["len"];
        maobill.heimao.z = (int)sa["czlen"];

        sa = ss["lanmao"];
        maobill.lanmao.y = (int)sa["len"];
        maobill.lanmao.z = (int)sa["czlen"];

        sa = ss["hongmao"];
        maobill.hongmao.y = (int)sa["len"];
        maobill.hongmao.z = (int)sa["czlen"];

        sa = ss["huangmao"];
        maobill.huangmao.y = (int)sa["len"];
        maobill.huangmao.z = (int)sa["czlen"];
    }

    public struct CZMaoXinXi
    {
        public Main_Jumao.MaoXinXi mao;
        public int dian;
        public double overTime;
        public int type;
    }

    public struct MaoXinXi
    {
        public int style;
        public GameObject obj;
        public bool isExe;
    }

    //保存初正猫咪属性
    public void writeCZMaoXinxi()
    {
        // Unlike the other methods, this one finds GameMain on bg_map rather than through
        // GetComponent.
        GameMain gm= GameObject.Find("bg_map").GetComponent<GameMain>();
        JsonData ss = new JsonData();
        int count = 0;
        ss["gameSize"] = gm.gameSize;
        ss["czSize"] = gm.curCZsize;
        ss["oldDay"] = gm.gameTime;
        // Each list entry is stored under its index as a string key ("0", "1", ...) after the
        // three header keys, so the object holds 3 + n members.
        foreach (GameMain.CZMaoXinXi demao in gm.chuzhengdemao)
        {
            ss[ ""+ count+ "" ] = new JsonData();
            ss["" + count + ""]["dian"] = demao.dian;
            // overTime is written as text and parsed back with double.Parse in loadCZMaoXinxi, so
            // both sides must use the same number format.
            ss["" + count + ""]["time"] = "" + demao.overTime;
            ss["" + count + ""]["type"] = demao.type;
            count++;
        }
        string ssw = ss.ToJson();//转到json
        WriteFile("CZMaoXinxi", ssw);
    }

    //加载初正猫咪属性
    public void loadCZMaoXinxi()
    {
        GameMain gm = GameObject.Find("bg_map").GetComponent<GameMain>();
        JsonData ss = JsonMapper.ToObject(ReadFile("CZMaoXinxi"));
        // Without gameSize the save counts as absent: gameSize is set to 1 and the list is left as
        // it is.
        if (!((IDictionary)ss).Contains("gameSize"))
        {
            gm.gameSize = 1;
            return;
        }
        gm.gameSize = (int)ss["gameSize"];
        gm.curCZsize =(int) ss["czSize"];
        gm.gameTime = (int)ss["oldDay"];
        // Subtracting the three header keys gives the number of entries. With two saved entries,
        // Count is 5 and count runs over 0 and 1. Entries are appended to whatever chuzhengdemao
        // already holds.
        for (int count = 0; count < ss.Count-3; count++)
        {
            JsonData cz= ss["" + count + ""];
            if(cz!=null)
            {
                GameMain.CZMaoXinXi demao = new GameMain.CZMaoXinXi();
                demao.dian = (int)cz["dian"];
                demao.overTime =double.Parse( (string)cz["time"]);
                demao.type = (int)cz["type"];
                gm.chuzhengdemao.Add(demao);
            }
            else
            {
                break;
            }
        }
    }

    public static bool WriteFile(string fileName, string txt)
    {
        // The text is Base64-encoded before writing, so the file holds only Base64 characters;
        // ReadFile reverses this.
        txt= System.Convert.ToBase64String(Encoding.UTF8.GetBytes(txt));
        try
        {
            // File.Create overwrites any existing file with the same name.
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + fileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(txt);
                    sw.Flush();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            // Failures are logged and reported through a false return instead of being thrown.
            return false;
        }

        return true;
    }

    public static string ReadFile(string fileName)
    {
        string filePath = Application.persistentDataPath + "//" + fileName;
        if (!File.Exists(filePath))
        {
            // A missing file returns an empty string without any decoding.
            return string.Empty;
        }

        string ss = string.Empty;
        try
        {
            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    ss = sr.ReadToEnd();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }
        // Decoding runs outside the try, so malformed Base64 raises FormatException to the caller.
        ss = Encoding.UTF8.GetString(System.Convert.FromBase64String(ss));
        return ss;
    }

    /// <summary>
    /// Removes a saved file if it exists, and logs any failure instead of throwing.
    /// </summary>
    public static void DeleteFile(string fileName)
    {
        string filePath = Application.persistentDataPath + "/" + fileName;
        if (!File.Exists(filePath))
        {
            return;
        }

        try
        {
            File.Delete(filePath);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
}
