/*
 * Holds one persistent sound player with two AudioSources: a looping music source and an effect
 * source that plays clips as overlapping one-shots. Awake keeps the first instance across scene
 * loads and destroys any later copy, so callers such as mUIScript reach the kept one through
 * SoundManager.Instance. PlayEffect maps a SoundName to one of the clip fields, PlayBGM starts the
 * looping track, and setAudioVolume sets the effect source's level. Every method reads and writes
 * through Instance rather than this, so a call on a copy still acts on the kept manager.
 */
using UnityEngine.UI;
using UnityEngine;

namespace ClipSound
{
/// <summary>
/// Needs m_ASEffect and m_ASBGM assigned before any play or volume call, because every method
/// dereferences them through Instance with no null check.
/// </summary>
public class SoundManager : MonoBehaviour
{


    public AudioSource m_ASEffect;//音效声道
    public AudioSource m_ASBGM;//音乐声道
    /// <summary>
    /// Set by the first Awake to run and never cleared in this class; while it is still null, any
    /// call that goes through it throws a NullReferenceException.
    /// </summary>
    public static SoundManager Instance;

    // Use this for initialization
    void Awake()
    {
        // Unity calls Awake once for each component as it loads, so when two managers exist in one
        // scene, the one woken second is the copy that gets removed.
        if (Instance == null)
        {
            // DontDestroyOnLoad keeps this object, with its sources and clips, alive across scene
            // loads; Unity applies it only to a root GameObject.
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else
        {
            // A later scene that carries its own SoundManager loses that copy here, so clips or
            // volumes set on the copy are never used; the kept instance keeps its own.
            Destroy(gameObject);
            return;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Clip fields are filled in the Inspector. PlayEffect chooses among them by SoundName, and
    /// PlayBGM is the only method that reads bgm.
    /// </summary>
    public AudioClip CirBGM;
    public AudioClip jiesuan;
    public AudioClip tanqiubeijing;
    public AudioClip tanqiubeijing2;
    public AudioClip click1;
    public AudioClip dahebing;
    public AudioClip daojishi;
    public AudioClip fashe;
    public AudioClip feifacaozuo;
    public AudioClip goumai;
    public AudioClip hebing;
    public AudioClip hebing2;
    public AudioClip huode;
    public AudioClip jiazai;
    public AudioClip jiazaijinru;
    public AudioClip jiazaiwancheng;
    public AudioClip jumaoclick;
    public AudioClip maojiao0;
    public AudioClip maojiao1;
    public AudioClip maojiao2;
    public AudioClip maojiao3;
    public AudioClip maojiao4;
    public AudioClip pengzhuang;
    public AudioClip shengli;
    public AudioClip zhanting;
    public AudioClip chidongxi;
    public AudioClip shengjile;
    public AudioClip tisheng;
    public AudioClip wanchengmubiao;
    public AudioClip chuzheng;
    public AudioClip click;
    public AudioClip bgm;

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="volume"></param>
    public void PlayBGM( float volume)
    {
        // A track that is already playing is left as it is, so the volume argument is ignored and
        // the music does not restart when a scene calls this again. To change the level while it
        // plays, set m_ASBGM.volume directly, as mUIScript.musicValue does.
        if (Instance.m_ASBGM.isPlaying)
        {
            return;
        }
        else
        {
            // Always loads bgm and never CirBGM. Loop is set so the track repeats until the source
            // is stopped.
            Instance.m_ASBGM.clip = Instance.bgm;
            Instance.m_ASBGM.volume = volume;
            Instance.m_ASBGM.loop = true;
            Instance.m_ASBGM.Play();
        }
      
    }

    /// <summary>
    /// 可以播放多个音频
    /// </summary>
    /// <param name="volumeScale"></param>
    public void PlayEffect(SoundName soundName, float volumeScale)
    {
        // Each SoundName plays the clip field of the same name, except cirmusic, which plays
        // CirBGM. bgm has no SoundName and plays only through PlayBGM. A new SoundName with no
        // case here plays nothing and reports nothing.
        switch (soundName)
        {
            case SoundName.cirmusic:
                // volumeScale scales this shot relative to m_ASEffect.volume. PlayOneShot lets shots
                // overlap on the one source.
                Instance.m_ASEffect.PlayOneShot(Instance.CirBGM,volumeScale);
                break;
            case SoundName.jiesuan:
                Instance.m_ASEffect.PlayOneShot(Instance.jiesuan, volumeScale);
                break;
            case SoundName.tanqiubeijing:
                Instance.m_ASEffect.PlayOneShot(Instance.tanqiubeijing, volumeScale);
                break;
            case SoundName.tanqiubeijing2:
                Instance.m_ASEffect.PlayOneShot(Instance.tanqiubeijing2, volumeScale);
                break;
            case SoundName.click1:
                Instance.m_ASEffect.PlayOneShot(Instance.click1, volumeScale);
                break;
            case SoundName.dahebing:
                Instance.m_ASEffect.PlayOneShot(Instance.dahebing, volumeScale);
                break;
            case SoundName.daojishi:
                Instance.m_ASEffect.PlayOneShot(Instance.daojishi, volumeScale);
                break;
            case SoundName.fashe:
                Instance.m_ASEffect.PlayOneShot(Instance.fashe, volumeScale);
                break;
            case SoundName.feifacaozuo:
                Instance.m_ASEffect.PlayOneShot(Instance.feifacaozuo, volumeScale);
                break;
            case SoundName.goumai:
                Instance.m_ASEffect.PlayOneShot(Instance.goumai, volumeScale);
                break;
            case SoundName.hebing:
                Instance.m_ASEffect.PlayOneShot(Instance.hebing, volumeScale);
                break;
            case SoundName.hebing2:
                Instance.m_ASEffect.PlayOneShot(Instance.hebing2, volumeScale);
                break;
            case SoundName.huode:
                Instance.m_ASEffect.PlayOneShot(Instance.huode, volumeScale);
                break;
            case SoundName.jiazai:
                Instance.m_ASEffect.PlayOneShot(Instance.jiazai, volumeScale);
                break;
            case SoundName.jiazaijinru:
                Instance.m_ASEffect.PlayOneShot(Instance.jiazaijinru, volumeScale);
                break;
            case SoundName.jiazaiwancheng:
                Instance.m_ASEffect.PlayOneShot(Instance.jiazaiwancheng, volumeScale);
                break;
            case SoundName.jumaoclick:
                Instance.m_ASEffect.PlayOneShot(Instance.jumaoclick, volumeScale);
                break;
            case SoundName.maojiao0:
                Instance.m_ASEffect.PlayOneShot(Instance.maojiao0, volumeScale);
                break;
            case SoundName.maojiao1:
                Instance.m_ASEffect.PlayOneShot(Instance.maojiao1, volumeScale);
                break;
            case SoundName.maojiao2:
                Instance.m_ASEffect.PlayOneShot(Instance.maojiao2, volumeScale);
                break;
            case SoundName.maojiao3:
                Instance.m_ASEffect.PlayOneShot(Instance.maojiao3, volumeScale);
                break;
            case SoundName.maojiao4:
                Instance.m_ASEffect.PlayOneShot(Instance.maojiao4, volumeScale);
                break;
            case SoundName.pengzhuang:
                Instance.m_ASEffect.PlayOneShot(Instance.pengzhuang, volumeScale);
                break;
            case SoundName.shengli:
                Instance.m_ASEffect.PlayOneShot(Instance.shengli, volumeScale);
                break;
            case SoundName.zhanting:
                Instance.m_ASEffect.PlayOneShot(Instance.zhanting, volumeScale);
                break;
            case SoundName.chidongxi:
                Instance.m_ASEffect.PlayOneShot(Instance.chidongxi, volumeScale);
                break;
            case SoundName.shengjile:
                Instance.m_ASEffect.PlayOneShot(Instance.shengjile, volumeScale);
                break;
            case SoundName.tisheng:
                Instance.m_ASEffect.PlayOneShot(Instance.tisheng, volumeScale);
                break;
            case SoundName.wanchengmubiao:
                Instance.m_ASEffect.PlayOneShot(Instance.wanchengmubiao, volumeScale);
                break;
            case SoundName.chuzheng:
                Instance.m_ASEffect.PlayOneShot(Instance.chuzheng, volumeScale);
                break;
            case SoundName.click:
                Instance.m_ASEffect.PlayOneShot(Instance.click, volumeScale);
                break;

        }
    }
    /// <summary>
    /// 单独设定某个音效的音量
    /// </summary>
    /// <param name="num"></param>
    public void setAudioVolume(int num)
    {
        // The cast makes the division real: num 7 gives 0.7, where integer division would give 0.
        // Because this sets the source's own volume, it scales every later PlayOneShot on
        // m_ASEffect, not one clip.
        Instance.m_ASEffect.volume = (float)num / 10;
    }

}
}
