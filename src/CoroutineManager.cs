/*
 * Runs callbacks later through coroutines on the bg_map GameObject: after one frame, after scaled
 * or real seconds, or repeatedly at an interval. A call given a non-empty key stores its coroutine
 * under that key, stopping any earlier coroutine with the same key, and Remove(key) cancels it
 * early. Each coroutine deletes its own key just before its last callback runs. AdManager uses
 * DelayRealTime for its load retries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class CoroutineManager : MonoBehaviour
{
    static CoroutineManager m_Instance;
    public static CoroutineManager Instance {
        get {
            if (m_Instance == null)
            {
                m_Instance = GameObject.Find("bg_map").gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 管理的几个协程
    /// </summary>
    Dictionary<string, Coroutine> m_CoroutineDic = new Dictionary<string, Coroutine>();

    /// <summary>
    /// Does nothing for a key that is unknown or already cleared by its finished coroutine.
    /// </summary>
    public void Remove(string key)
    {
        Coroutine coroutine;
        if (m_CoroutineDic.TryGetValue(key, out coroutine))
        {
            StopCoroutine(coroutine);
            m_CoroutineDic.Remove(key); 
        }
    }

    /// <summary>
    /// 重复执行的方法
    /// </summary>
    /// <param name="interval">间隔时间</param>
    /// <param name="times">次数</param>
    /// <param name="callBack">执行的方法</param>
    /// <param name="key">协程Key</param>
    public void Repeat(float interval, int times, Action callBack, string key = null)
    {
        // The coroutine starts before its key is stored; the delay coroutines all yield before
        // they touch m_CoroutineDic. Remove comes before Add so that a reused key stops the old
        // coroutine, and Add does not throw ArgumentException for a duplicate key.
        Coroutine co = StartCoroutine(RepeatCoroutine(interval, times, callBack, key));

        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, co);

        }

    }

    /// <summary>
    /// 执行方法
    /// </summary>
    /// <param name="callBack">执行的方法</param>
    /// <param name="key">协程Key</param>
    public void DelayFrame(Action callBack, string key = null)
    {
        Coroutine co = StartCoroutine(DelayFrameCoroutine(callBack, key));

        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, co);
        }

    }

    /// <summary>
    /// 延时执行方法，受Time.timeScale影响
    /// </summary>
    /// <param name="delayTime">延时时长</param>
    /// <param name="callBack">延时后执行的方法</param>
    /// <param name="key">协程名字</param>
    public void DelayTime(float delayTime, Action callBack, string key = null)
    {
        Coroutine co = StartCoroutine(DelayTimeCoroutine(delayTime, callBack, key));

        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, co);
        }

    }

    /// <summary>
    /// 延时执行方法，不受Time.timeScale影响
    /// </summary>
    /// <param name="delayRealTime">延时时长</param>
    /// <param name="callBack">延时后执行的方法</param>
    /// <param name="key">协程名字</param>
    public void DelayRealTime(float delayRealTime, Action callBack, string key = null)
    {
        Coroutine co = StartCoroutine(DelayRealTimeCoroutine(delayRealTime, callBack, key));

        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, co);
        }
    }


    IEnumerator DelayFrameCoroutine(Action callBack, string key)
    {
        yield return null;

        // The key is cleared before the callback, so a call that it starts under the same key
        // keeps its entry.
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }

        callBack.Invoke();
    }

    IEnumerator DelayTimeCoroutine(float delayTime, Action callBack, string key)
    {
        yield return new WaitForSeconds(delayTime);

        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }

        callBack.Invoke();
    }

    IEnumerator DelayRealTimeCoroutine(float delayTime, Action callBack, string key)
    {
        yield return new WaitForSecondsRealtime(delayTime);

        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }

        callBack.Invoke();
    }


    IEnumerator RepeatCoroutine(float interval, int times, Action callBack, string key)
    {
        // With times of zero or less no callback runs and the coroutine ends at once, before
        // Repeat stores its key, so that key stays in m_CoroutineDic until Remove or a reuse of
        // the key clears it.
        for (int i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(interval);

            // The key is removed only before the final callback. With times 3 and interval 1, the
            // callback runs after about 1, 2 and 3 seconds, and the key is gone just before the
            // third call.
            if (i == times - 1 && !string.IsNullOrEmpty(key))
            {
                m_CoroutineDic.Remove(key);
            }

            callBack.Invoke();
        }
    }
}
