/*
 * SoundName lists the clip names. Each name's ToString is used as a Resources path under ME/ for
 * music or SE/ for effects. SoundManager is a singleton that is created on first Instance access
 * by adding itself to "bg_map". Init must run before any play call, because it creates the two
 * AudioSources: a looping one for music and one at 0.5 volume for effects. Each loaded clip is
 * cached by name in m_ACDic, and both music and effects share that cache.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

//声音语言定义
//文件名和这里的名称要对应
public enum SoundName
{
	/// <summary>
	/// Member names double as file names, so renaming a member means renaming its clip file too.
	/// </summary>
	sound0,
	sound1,
	sound2,
	sound3,
	sound4,
	sound5,
	sound6,
	sound7,
	sound8,
	sound9,
	sound10,
	sound11,
	sound12,
	sound13,
	sound14,
	sound15,
	sound16,
	sound17,
	sound18,
	sound19,
	sound20,
	sound21,
	sound22,
	sound23,
	sound24,
	sound25,
	sound26,
	sound27,
	sound28,
	sound29,
	sound30,
	sound31,
	sound32,
	sound33,
	sound34,
	sound35,
	sound36,
	test,
	select1,
	flash_free_03,
	sound37,
	sound38,
	sound39,
	sound40,
	sound41,
	sound42,
	sound43,
	sound44,
	sound45,
	sound46,
	sound47,
	sound48,
	sound49,
	sound50,
	sound51,
	se_status_change,
	cactus01,
	cactus02,
	armored_head,
	button01,
	button02,
	button03,
	button04,
	defence,
	defence_ta,
	freeze,
	ice,
	gold,
	fall,
	snipe,
	thrust,
	paralyze,
	ball,
	sleep,
	tateyam01,
	tateyam02,
	tateyam03,
	diss,
	feather_arrow,
	bomon,
	crisisx,

	maoshu,
	click,
	failad,
	fanhui,
	ff,
	Invite,
	jiaoqing,
	jiesuo,
	liuyanqie,
	paohuo,
	play_pause,
	protect,
	qiehuan,
	select,
	shengji,
	shengji2,
	shop,
	shoudongfanhui,
	sudu,
	suoding,
	xiaguo,
	xiaoshi,
	xuanshang,
	zudaoxia,
	guan1,
	guan2,
	guan3,
	guan4,
	yaodian1,
	yaodian2,
	menuButtonFunc,
	loomEffect,
	suoimg,
	upgrade,
	cannonStart,
	chipper,
	chosan,
	damage,
	dash,
	dashNeo,
	fighter,
	fighter2,
	fighter3,
	kinku,
	lvUp,
	megaBeam,
	radarBeam,
	expGUI_start,
	number0,
	shockwave,
	indomitable,
	bossencount1,
	bossencount2,
	nonarmor,
	bossappear,
	result_rank_s,
	result_rank_a,
	result_rank_b,
	result_rank_c,
	result_rank_d,
	jutsu_down_word,
	jutsu_charge_out_4,
	buzz,


	GUY_LANCEREN_LAN_STRIKE_dash00066,
	GUY_LANCEREN_LAN_STRIKE_dash00067,
	GUY_LANCEREN_LAN_STRIKE_dass00044,
	GUY_USAREN_STRIKE_dash00058,
	GUY_USAREN_STRIKE_dash00059,
	GUY_USAren_strike_dass00038,
	result_bonus,
	GUY_CYCLOIDEA_LOCK_2,
	strong,
	shooting,
	beam01,
	GUY_SHOTGUNICE_Shot01,
	GUY_NOTAREN_StrikeShot01,
	GUY_Gold_SHOT01,
	GUY_SWIMSUITS_LATE_StrikeShot01,
	STG_HERACLES_SEIGA_TIS_002,
	STG_HIDARIMAKI_LOCK001,
	se399,
	GUY_DASARAG_WEAK_Lock01,
	GUY_SHOTGUNICE_LOCK01,
	GUY_MAGNAREX_BIND01,
	expGUI_end,
	buttle_gageup,
	huode,
	cirmusic,
	jiesuan,
	tanqiubeijing,
	tanqiubeijing2,
	click1,
	dahebing,
	daojishi,
	fashe,
	feifacaozuo,
	goumai,
	hebing,
	hebing2,
	jiazai,
	jiazaijinru,
	jiazaiwancheng,
	jumaoclick,
	maojiao0,
	maojiao1,
	maojiao2,
	maojiao3,
	maojiao4,
	pengzhuang,
	shengli,
	zhanting,
	chidongxi,
	shengjile,
	tisheng,
	wanchengmubiao,
	chuzheng
}

public class SoundManager : MonoBehaviour
{

    /// <summary>
    /// m_Instance is assigned only in the Instance getter.
    /// </summary>
    static SoundManager m_Instance;

    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;

    /// <summary>
    /// The cache is keyed by name alone: a name first loaded as music stays the ME clip if it is
    /// later played as an effect, and the reverse.
    /// </summary>
    Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

    void Start ()
    {
          
    }

    void Update ()
    {
       
    }

    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // A component is added whenever m_Instance is null; the new one has no
                // AudioSources until Init is called on it.
                m_Instance = GameObject.Find("bg_map").gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    //必ず最初に呼ぶ
    public void Init()
    {
        //AudioListener
        	m_AudioListener = GameObject.Find("Main Camera").GetComponent<AudioListener>();
        
		//BGM再生用
		m_ASBGM = this.gameObject.AddComponent<AudioSource>();

        //Effect再生用
        m_ASEffect = this.gameObject.AddComponent<AudioSource>();

		//ループ再生
		m_ASBGM.loop = true;

        //Awake時の再生は無しにする
		m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;

        //Effect音量を少し低めに設定
        m_ASEffect.volume = 0.5f;
    }

    public void PlayBGM(SoundName soundName, float pitch = 1)
    {
        AudioClip clip;
        if (m_ACDic.TryGetValue(soundName, out clip) == false)
        {
            // Resources.Load returns null for a missing file, and that null is cached, so the load
            // is not retried.
            clip = Resources.Load<AudioClip>("ME/" + soundName.ToString());
            m_ACDic.Add(soundName, clip);
        }

        // Killing the running tweens first lets each call start a fresh 1 s pitch tween toward the
        // requested pitch.
        m_ASBGM.DOKill();
        m_ASBGM.DOPitch(pitch, 1.0f);

        if (m_ASBGM.isPlaying)
        {
            // If the same clip is already playing, only the pitch changes and playback is not
            // restarted.
            if (m_ASBGM.clip != clip)
            {
                m_ASBGM.clip = clip;
                m_ASBGM.Play();
            }
        }
        else
        {
            m_ASBGM.clip = clip;
            m_ASBGM.Play();
        }
    }

    public void PlayEffect(SoundName soundName, float volumeScale = 1)
    {
        AudioClip clip;
        if (m_ACDic.TryGetValue(soundName, out clip) == false)
        {
            clip = Resources.Load<AudioClip>("SE/" + soundName.ToString());
            m_ACDic.Add(soundName, clip);
        }

        // PlayOneShot layers the clip on the effect source without changing its clip or loop
        // setting.
        m_ASEffect.PlayOneShot(clip, volumeScale);
    }

    public void PlayEffect(string soundName)
    {
        // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
        // member.
        SoundName sd = (SoundName)System.Enum.Parse(typeof(SoundName), soundName);
        PlayEffect(sd);
    }

    public void PlayEffect(SoundName soundName, bool loop)
    {
        AudioClip clip;
        if (m_ACDic.TryGetValue(soundName, out clip) == false)
        {
            clip = Resources.Load<AudioClip>("SE/" + soundName.ToString());
            m_ACDic.Add(soundName, clip);
        }

        // This overload replaces the effect source's clip. StopEffectLoop lets the current pass
        // finish, while StopEffect stops it at once.
        m_ASEffect.loop = loop;
        m_ASEffect.clip = clip;
        m_ASEffect.Play();
    }

    public void StopEffectLoop() {        
        m_ASEffect.loop = false;
    }

    public void StopEffect() {        
        m_ASEffect.Stop();
    }

    public void StopBGM()
    {
        m_ASBGM.Stop();
    }

    public void Mute(bool IsMute)
    {
        // Mutes or unmutes music and effects together.
        m_ASBGM.mute = m_ASEffect.mute = IsMute;
    }
}
