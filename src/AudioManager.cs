/*
 * Plays named clips loaded from "Sound/" through two audio sources: the shared one taken from
 * UItoolTip.Instance on first play, and a second one for isSingle calls, created on demand under
 * it. Both sources are null until PlaySound runs, so the mute and unmute methods do nothing before
 * then. The mute methods flip each source's enabled flag. The master flag canOpen stops new
 * playback and blocks every Open method.
 */
using UnityEngine;

public class AudioManager
{
    private static AudioManager _instance;
    //UI控件点击等的声音
    private AudioSource defaultAudioSoure;
    //背景音乐
    private AudioSource singleAudioSoure;

    //音频侦听器
    private AudioListener audioListener;

    //标識是否开启主声音 播放频道
    private bool canOpen = true;


    public AudioManager()
    {

    }



    /// <summary>
    /// Builds the one shared instance on the first call and returns it on every later call.
    /// </summary>
    public static AudioManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AudioManager();
        }
        return _instance;
    }

    /// <summary>
    /// 播放一个声音UI：isSingle==true 切背景音乐，否则播放点击等声音
    /// </summary>
    /// <param name="name"></param>
    /// <param name="isSingle">是否是切歌</param>
    public void PlaySound(string name, bool isSingle = false)
    {
        // The clip is loaded again on every call. A missing clip plays nothing, but the default
        // source is still picked up below.
        AudioClip _clip = ResourceManager.Instance.ResourceLoad<AudioClip>("Sound/" + name);
       
        if (defaultAudioSoure == null)
        {
            defaultAudioSoure = UItoolTip.Instance.audioSource;
        }

        if (_clip != null)
        {

            if (isSingle)
            {
                // The child source is created on the first isSingle call even when canOpen is
                // false, because that check comes after this block.
                if (singleAudioSoure == null)
                {
                    //default audio source are single sound ,not need create ,but the singel sound ,other object need singel audiosource
                    GameObject soundRoot = new GameObject("audioRoot");
                    soundRoot.transform.SetParent(defaultAudioSoure.transform);
                    singleAudioSoure = soundRoot.AddComponent<AudioSource>();
                }
                if (!canOpen)
                {
                    return;
                }

                // PlayOneShot layers the clip over anything already playing. A disabled source
                // drops the clip instead of queueing it.
                if (singleAudioSoure.enabled)
                    singleAudioSoure.PlayOneShot(_clip);
            }
            else
            {
                if (!canOpen)
                {
                    return;
                }
                if (defaultAudioSoure.enabled)
                    defaultAudioSoure.PlayOneShot(_clip);
            }
        }
    }

    #region 音乐的屏蔽 和 解除

    //屏蔽掉 单独的声音
    public void ShieldSingleAudio()
    {
        if (singleAudioSoure != null)
            singleAudioSoure.enabled = false;
    }
    //开启单独的声音
    public void OpenSingleAudio()
    {
        if (!canOpen)
        {
            return;
        }
        if (singleAudioSoure != null)
            singleAudioSoure.enabled = true;
    }

    //屏蔽 所有声音
    public void ShiedWholeAudio()
    {
        if (singleAudioSoure != null)
            singleAudioSoure.enabled = false;
        if (defaultAudioSoure != null)
            defaultAudioSoure.enabled = false;
	}
    //开启所有的声音
    public void OpenWholeAudio()
    {
        // While the master switch is off this returns at once, so ChangeMainAudio(true) must come
        // first.
        if (!canOpen)
        {
            return;
        }
        if (singleAudioSoure != null)
            singleAudioSoure.enabled = true;
        if (defaultAudioSoure != null)
            defaultAudioSoure.enabled = true;
    }

    //开启or关闭主声音
    public void ChangeMainAudio(bool isOn)
    {
        // Only the default source is toggled here. The single source keeps its enabled state, but
        // canOpen still stops new clips on it.
        canOpen = isOn;

        if (defaultAudioSoure != null)
            defaultAudioSoure.enabled = isOn;
    }


    #endregion

    private void Update()
    {
    }

}
