/*
 * Plays clips loaded by name from Resources/Sound through one AudioSource on a persistent object,
 * gated by DataManager.SoundSwitch. play throttles repeats by remembering when each name last
 * played. SoundON and SoundOFF store the switch under db_SoundSwitch and unmute or mute the
 * source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效：按名字播放 Resources/Sound 下的音效，开关存在 DataManager.SoundSwitch
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Sound;
    //连消音效的等级
    public static int iSonudLv = 1;
    //连击计数
    public int bdoubleHit = 0;

    private AudioSource audioSource;
    //每个音效上次播放的时间（毫秒）
    private Dictionary<string, int> dPlayTime = new Dictionary<string, int>();

    void Awake()
    {
        // When Sound is already set, this component skips setup, so the first instance keeps
        // serving every scene.
        if (Sound)
        {
            return;
        }
        Sound = this;
        DontDestroyOnLoad(this);
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.mute = !Singleton<DataManager>.Instance.SoundSwitch;
    }

    //马上播放
    public void playNow(string name)
    {
        if (!Singleton<DataManager>.Instance.SoundSwitch)
        {
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + name);
        audioSource.PlayOneShot(clip);
        // The time is recorded for direct playNow calls too, so they also start the throttle
        // window used by play.
        dPlayTime[name] = Util.GetNowTime_fff();
    }

    //同一个音效 iTime 毫秒内只播一次
    public void play(string name, int iTime)
    {
        int iNow = Util.GetNowTime_fff();
        // With iTime 200, a call 150 ms after the last play is dropped and a call at 250 ms plays.
        // A name that has never played always plays.
        if (dPlayTime.ContainsKey(name) && iNow - dPlayTime[name] < iTime)
        {
            return;
        }
        playNow(name);
    }

    //延时播放
    public IEnumerator DelayedPlay(string name, float fTime)
    {
        yield return new WaitForSeconds(fTime);
        playNow(name);
    }

    public void SoundON()
    {
        Singleton<DataManager>.Instance.SoundSwitch = true;
        Singleton<DataManager>.Instance.SaveDBKey("db_SoundSwitch", 1);
        audioSource.mute = false;
    }

    public void SoundOFF()
    {
        Singleton<DataManager>.Instance.SoundSwitch = false;
        Singleton<DataManager>.Instance.SaveDBKey("db_SoundSwitch", 0);
        audioSource.mute = true;
    }
}
