// The host's part of the scene (shared/scene.md): builds in code the objects and components that
// the scripts look up, with their inspector values, as the engine's player would load them.
// The start and the tests build it the same way.
using System;
using PolyNav;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>Drops whatever was running and builds the scene anew; frames start on the caller's Run.</summary>
    public static void Build()
    {
        Engine.Reset();
        Obj("Main Camera", null, typeof(AudioListener));

        GameObject bgMap = Obj("bg_map", null, typeof(GameMain), typeof(JsonConfig), typeof(AudioSource));
        // Resources.Load caches by path, so all five maojiao objects share the same five clips; a
        // missing file leaves a null entry.
        for (int i = 1; i <= 5; i++)
            Obj("maojiao" + i, bgMap, typeof(MaoJiao), typeof(AudioSource)).GetComponent<MaoJiao>().maojiao = new[] {
                Resources.Load<AudioClip>("SE/maojiao0"), Resources.Load<AudioClip>("SE/maojiao1"), Resources.Load<AudioClip>("SE/maojiao2"),
                Resources.Load<AudioClip>("SE/maojiao3"), Resources.Load<AudioClip>("SE/maojiao4") };
        Obj("system", bgMap, typeof(AudioSource));

        // The inner Obj call runs first, so the root Main_t exists before Main is parented to it;
        // Player.Slide reaches shezhi through Main_t and "Main/Canvas/shezhi".
        GameObject main = Obj("Main", Obj("Main_t", null));
        GameObject jumao = Obj("jumao", main, typeof(Main_Jumao), typeof(MaoMoudle), typeof(Layout), typeof(SpriteRenderer), typeof(SortingGroup));
        Obj("item_caocong", main, typeof(SpriteRenderer)).transform.localScale = new Vector3(0.1f, 0.1f, 1);
        Obj("maoguanli", main);
        GameObject canvas = Obj("Canvas", main);
        Obj("text", Obj("ziyuanshuliang", canvas), typeof(Text));
        Obj("text", Obj("maoshuliang", canvas), typeof(Text));
        Obj("xianshi", Obj("biaoti", canvas), typeof(Text));
        Obj("LEVEL+1", canvas, typeof(Text), typeof(Animator));
        Obj("Text", Obj("jiangli", canvas, typeof(Animator)), typeof(Text));
        // An object deactivated here stays in the tree, but a bare "show" skips it and its
        // children.
        Obj("jangliguangbi", canvas).SetActive(false);
        Obj("tishiban_da", canvas, typeof(Image), typeof(Animator));
        Obj("tishiban_back", canvas).SetActive(false);
        Obj("weikaifang", canvas, typeof(Animator));
        Obj("guanyuwomen", canvas, typeof(Animator));
        Obj("guangyuwomenguanbi", canvas).SetActive(false);
        Obj("shezhiback", canvas).SetActive(false);
        Obj("dian2", canvas);
        Obj("storeBack", canvas).SetActive(false);
        Obj("jumaoButton", canvas, typeof(Button));
        Obj("guanggao", canvas, typeof(Guanggao_Click));
        GameObject store = Obj("store", canvas);
        // Each of the five store entries gets an Image, a uiMove and a Text child; chuzheng alone
        // gets its own script and an inactive zhibiao child next.
        foreach (string name in new[] { "baimao", "heimao", "lanmao", "hongmao", "chuzheng" })
            Obj("Text", Obj(name, store, typeof(Image), typeof(uiMove)), typeof(Text));
        store.transform.Find("chuzheng").gameObject.AddComponent<chuzheng>();
        Obj("zhibiao", store.transform.Find("chuzheng").gameObject).SetActive(false);
        GameObject jumaoshiyong = Obj("jumaoshiyong", store);
        Obj("Text", jumaoshiyong, typeof(Text));
        // The Text child is added before jumaoshiyong is deactivated.
        jumaoshiyong.SetActive(false);
        GameObject shezhi = Obj("shezhi", canvas, typeof(mUIScript), typeof(AudioSource));
        // Five distinct blank sprites, since Blank makes a new one on each call.
        shezhi.GetComponent<mUIScript>().tishipai = new[] { Blank(), Blank(), Blank(), Blank(), Blank() };
        GameObject content = Obj("Content", shezhi);
        content.transform.localPosition = new Vector3(0, 525.1f);
        Obj("tizhong", content, typeof(Text));
        Obj("exp", Obj("level", content, typeof(Text)), typeof(Slider));
        GameObject otherGame = Obj("otherGame", content, typeof(otherGameLock));
        otherGame.GetComponent<otherGameLock>().isOpen = false;
        Obj("background", otherGame);
        // This is the slider that Player.Slide treats as "music".
        Obj("music", Obj("me", content), typeof(Slider));

        GameObject tanqiu = Obj("Tanqiu", Obj("Tanqiu_t", null));
        // Tanqiu is deactivated before any child is added, so its whole subtree is inactive from
        // creation and a bare "show" prints none of it.
        tanqiu.SetActive(false);
        GameObject mao = Obj("mao", tanqiu, typeof(shooterSystem), typeof(AudioSource));
        mao.transform.localPosition = new Vector3(0, -1.6f);
        // The mubiao child sits one unit above xian, which has no offset of its own within mao at
        // y -1.6.
        Obj("mubiao", Obj("xian", mao)).transform.localPosition = new Vector3(0, 1);
        GameObject tCanvas = Obj("Canvas", tanqiu, typeof(Animator));
        GameObject fenshu = Obj("fenshu", tCanvas, typeof(Text));
        for (int i = 1; i <= 3; i++) Obj("paodan" + i, fenshu, typeof(Image));
        Obj("mubiao", tCanvas, typeof(Text));
        Obj("time", tCanvas, typeof(Text), typeof(AudioSource));
        Obj("clock", Obj("shoot", tCanvas)).SetActive(false);
        zhizhen pointer = Obj("zhizhen", tCanvas, typeof(Slider), typeof(zhizhen)).GetComponent<zhizhen>();
        pointer.maoObj = mao;
        pointer.oldValue = 0.5f;
        Obj("shezhiback", tCanvas).SetActive(false);
        // This is the "yinyue" slider that Player.Slide handles, reaching mao through Tanqiu_t and
        // "Tanqiu/mao".
        Obj("yinyue", Obj("shezhi", tCanvas, typeof(Animator)), typeof(Slider));
        GameObject mianban = Obj("mianban", Obj("jiesuan", tCanvas, typeof(Animator)));
        Obj("chenggong", mianban);
        Obj("shibai", mianban);
        GameObject shuliang = Obj("jiesuanshuliang", mianban);
        foreach (string name in new[] { "zongfen", "baifenbi", "shuliang", "jiesuanfenshu" }) Obj(name, shuliang, typeof(Text));
        // The seven buttons are named "1" to "7".
        for (int i = 1; i <= 7; i++) Obj(i.ToString(), tCanvas, typeof(qiuButton), typeof(Animator));

        GameObject templates = Obj("templates", null);
        // Every object under templates is inactive in the hierarchy; scripts reach them only
        // through the fields set below.
        templates.SetActive(false);
        GameObject jiazai = Obj("jiazai", templates, typeof(jiazai), typeof(SpriteRenderer));
        // The loader starts fully transparent, both in its sprite colour and in its canvas group
        // alpha.
        jiazai.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        GameObject jCanvas = Obj("Canvas", jiazai, typeof(CanvasGroup));
        jCanvas.GetComponent<CanvasGroup>().alpha = 0;
        Obj("jiazaitiao", jCanvas, typeof(Slider));
        bgMap.GetComponent<GameMain>().jiazaiObj = jiazai;

        GameObject jiaoyin = Obj("jiaoyin", templates, typeof(dingshiShanchu), typeof(SpriteRenderer));
        string[] cats = { "bai", "hei", "lan", "hong", "huang" };
        GameObject[] catTemplates = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The cat templates keep the order of cats, so catTemplates[0] is mao_bai and
            // catTemplates[4] is mao_huang.
            GameObject cat = catTemplates[i] = Obj("mao_" + cats[i], templates, typeof(SpriteRenderer), typeof(SortingGroup), typeof(PolyNavAgent), typeof(MaoMove), typeof(MaoAward), typeof(RotationSelf));
            // All five cats share the one jiaoyin template.
            cat.GetComponent<MaoMove>().xiaoguo = jiaoyin;
            Obj(cats[i] + "mao", cat, typeof(Animator));
            GameObject daoju = Obj("daoju", cat);
            foreach (string item in new[] { "rou", "xiangchang", "yu", "baoxiang", "zuanshi" })
                Obj(item, daoju, typeof(ItemMove), typeof(SpriteRenderer)).SetActive(false);
            MaoAward award = cat.GetComponent<MaoAward>();
            // Award types run from 1 to 5: mao_bai is 1 and mao_huang is 5.
            award.type = i + 1;
            award.daoju = daoju;
            award.biaoqing = Obj("biaoqing", cat, typeof(SpriteRenderer));
            award.biaoqing.GetComponent<SpriteRenderer>().sprite = Blank();
            award.chili = Blank();
        }
        jumao.GetComponent<Main_Jumao>().maoObj = catTemplates;

        GameObject liziTou = Obj("lizi_tou", templates, typeof(lizi), typeof(SpriteRenderer));
        GameObject liziWei = Obj("lizi_wei", templates, typeof(lizi), typeof(SpriteRenderer));
        GameObject kuosan = Obj("kuosan", templates, typeof(qiuCollision), typeof(SpriteRenderer));
        GameObject hebingObj = Obj("hebing", templates, typeof(hebing));
        GameObject fengcheObj = Obj("fengche", templates, typeof(fengche));
        // The windmill has four sides, bian1 to bian4, each with its own Rigidbody2D.
        for (int i = 1; i <= 4; i++) Obj("bian" + i, fengcheObj, typeof(Rigidbody2D));
        hebingObj.GetComponent<hebing>().kuai = Obj("kuai", templates, typeof(hebingMove), typeof(SpriteRenderer));
        hebingObj.GetComponent<hebing>().fengche = fengcheObj;
        GameObject baozha = Obj("baozha", templates, typeof(zidongxiaoshi), typeof(Animator));
        GameObject[] balls = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Balls qiu1 to qiu5 are numbered from 1, but their liziSystem type runs from 0 to 4,
            // so qiu1 has type 0.
            GameObject ball = balls[i] = Obj("qiu" + (i + 1), templates, typeof(liziSystem), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer));
            Obj("quan", ball, typeof(SpriteRenderer));
            liziSystem system = ball.GetComponent<liziSystem>();
            system.type = i;
            // Each ball gets its own array, but all of them hold the same two particle templates
            // and share hebing and baozha.
            system.liziObj = new[] { liziTou, liziWei };
            system.hebing = hebingObj;
            system.baozha = baozha;
            ball.GetComponent<Rigidbody2D>().mass = 1;
            ball.GetComponent<CircleCollider2D>().radius = 0.3f;
        }
        shooterSystem shooter = mao.GetComponent<shooterSystem>();
        // The shooter's balls are in the same order as their types.
        shooter.obj = balls;
        shooter.liziObj = new[] { liziTou, liziWei };
        shooter.kuosan = kuosan;
        shooter.hebing = hebingObj;
    }

    /// <summary>
    /// Passing false to SetParent keeps the default local transform under the parent; components
    /// are added in the order given, and the object is returned so it can be nested as another
    /// call's parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    static Sprite Blank() { return new Sprite { name = "blank" }; }
}
