/*
 * Plays background music across scenes. The first instance becomes Music, survives scene loads,
 * adds a looping AudioSource and starts bg_level. PlayBG loads a clip from Resources/Music and
 * plays it only while DataManager.MusicSwitch is on. MusicON and MusicOFF store the switch as 1 or
 * 0 under db_MusicSwitch.
 */
using System;
using UnityEngine;

/// <summary>
/// 背景音乐：开关存在 DataManager.MusicSwitch
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController Music;

    private AudioSource audioSource;
    //当前的背景音乐
    private string sNowMusic = "bg_level";

    void Awake()
    {
        // A later copy returns here, so Music keeps pointing at the first instance and the copy
        // adds no AudioSource.
        if (Music)
        {
            return;
        }
        Music = this;
        DontDestroyOnLoad(this);
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.playOnAwake = false;
        PlayBG(sNowMusic);
    }

    private void PlayBG(string name)
    {
        sNowMusic = name;
        // Resources.Load returns null for a missing clip, so no music plays.
        audioSource.clip = Resources.Load<AudioClip>("Music/" + name);
        if (Singleton<DataManager>.Instance.MusicSwitch)
        {
            audioSource.Play();
        }
    }

    //回到选关的音乐
    public void ReturnLevelMusic()
    {
        PlayBG("bg_level");
    }

    public void BG_Stop()
    {
        audioSource.Stop();
    }

    public void MusicON()
    {
        Singleton<DataManager>.Instance.MusicSwitch = true;
        Singleton<DataManager>.Instance.SaveDBKey("db_MusicSwitch", 1);
        // MusicON resumes the clip already set and does not restart it when it is already playing.
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public void MusicOFF()
    {
        Singleton<DataManager>.Instance.MusicSwitch = false;
        Singleton<DataManager>.Instance.SaveDBKey("db_MusicSwitch", 0);
        audioSource.Stop();
    }
}
