/*
 * Plays background music on one AudioSource and sound effects on a pool of AudioSources, with
 * clips loaded from Resources and stored under string keys. PlayEffect moves a source from
 * standbyEffectChannels to playEffectChannels. A polling coroutine moves finished sources back and
 * stops once none are left playing. Awake copies the BGM and effect on/off flags from DataManager,
 * and the flag setters mute or restore volume, with DataManager's stored flag taking precedence.
 * SetSlow lowers pitch for six seconds.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so any component reading Instance must run after this object's Awake.
    /// </summary>
    public static AudioManager Instance { get; set; }

    public AudioSource bgmChannel;
    /// <summary>
    /// Idle effect sources set in the Inspector; PlayEffect always takes index 0 and finished
    /// sources are appended at the end.
    /// </summary>
    public List<AudioSource> standbyEffectChannels;
    /// <summary>
    /// Replaced with an empty list in Awake, so it only ever holds sources that PlayEffect has
    /// started.
    /// </summary>
    public List<AudioSource> playEffectChannels;

    /// <summary>
    /// Filled by AddBGM/AddEffect; the Play methods only accept keys registered here.
    /// </summary>
    private Dictionary<string, AudioClip> bgmTrackList;
    private Dictionary<string, AudioClip> effectTrackList;

    [SerializeField]
    bool isBGMOn;
    [SerializeField]
    bool isEffectOn;

    public bool IsBGMOn
    {
        get { return isBGMOn; }
        // The getter returns this local copy, while OnSetIsBGMOn also consults DataManager's flag.
        set
        {
            isBGMOn = value;
            OnSetIsBGMOn(value);
        }
    }
    public bool IsEffectOn
    {
        get { return isEffectOn; }
        set
        {
            isEffectOn = value;
            OnSetIsEffectOn(value);
        }
    }

    private void Awake()
    {
        Instance = GetComponent<AudioManager>();

        bgmTrackList = new Dictionary<string, AudioClip>();
        effectTrackList = new Dictionary<string, AudioClip>();
        playEffectChannels = new List<AudioSource>();

        // The flags are copied from DataManager on every Awake; the assignments after this block
        // run whether loadData is set or not.
        if (DataManager.Instance.loadData)
        {
            IsBGMOn = DataManager.Instance.IsBGMOn;
            IsEffectOn = DataManager.Instance.IsEffectOn;
        }
        IsBGMOn = DataManager.Instance.IsBGMOn;
        IsEffectOn = DataManager.Instance.IsEffectOn;

        // The first argument is the key PlayEffect takes, the second the file name under
        // Sound/Effect/.
        AddEffect("Slow", "slow_ticking");
        AddEffect("GameOver", "gameover");
    }

    public void AddBGM(string _keyName, string _audioFileName)
    {
        // A key already present keeps its first clip: AddBGM("A","x") then AddBGM("A","y") leaves
        // "x" loaded and skips the second load.
        if (null == bgmTrackList) bgmTrackList = new Dictionary<string, AudioClip>();
        else if (bgmTrackList.ContainsKey(_keyName)) return;


        StringBuilder builder = new StringBuilder("Sound/BGM/");
        builder.Append(_audioFileName);

        // Resources.Load returns null when nothing exists at the path, and that null is stored
        // under the key.
        var track = Resources.Load<AudioClip>(builder.ToString());
        bgmTrackList.Add(_keyName, track);
    }

    public void AddEffect(string _keyName, string _audioFileName)
    {
        if (null == effectTrackList) effectTrackList = new Dictionary<string, AudioClip>();
        else if (effectTrackList.ContainsKey(_keyName)) return;


        StringBuilder builder = new StringBuilder("Sound/Effect/");
        builder.Append(_audioFileName);

        var track = Resources.Load<AudioClip>(builder.ToString());
        effectTrackList.Add(_keyName, track);
    }

    public void PlayBGM(string _keyName)
    {
        // An unknown key returns without touching the current track.
        if (!bgmTrackList.ContainsKey(_keyName)) return;

        // Stopping before swapping the clip makes Play start the new track from its beginning.
        bgmChannel.Stop();
        bgmChannel.clip = bgmTrackList[_keyName];
        bgmChannel.Play();
    }

    /// <summary>
    /// With no standby source left the request is dropped, so no more effects can sound at once
    /// than the pool holds.
    /// </summary>
    public void PlayEffect(string _keyName)
    {
        if (!effectTrackList.ContainsKey(_keyName)) return;

        if (standbyEffectChannels.Count > 0)
        {
            standbyEffectChannels[0].clip = effectTrackList[_keyName];

            // Started only when the play list is empty, so a single checker runs; it ends itself
            // once the list empties again.
            if (playEffectChannels.Count <= 0) StartCoroutine("EffectPlayCheckUpdate");

            playEffectChannels.Add(standbyEffectChannels[0]);

            standbyEffectChannels[0].Play();
            standbyEffectChannels.Remove(standbyEffectChannels[0]);
        }
    }

    /// <summary>
    /// Every 0.5 seconds, sources that are no longer playing move back to standby; the loop breaks
    /// when the play list is empty.
    /// </summary>
    IEnumerator EffectPlayCheckUpdate()
    {
        WaitForSeconds waitSec = new WaitForSeconds(0.5f);

        while (true)
        {
            yield return waitSec;

            if (playEffectChannels.Count > 0)
            {
                for (int i = 0; i < playEffectChannels.Count; ++i)
                {
                    if (!playEffectChannels[i].isPlaying)
                    {
                        standbyEffectChannels.Add(playEffectChannels[i]);
                        // RemoveAt shifts the following entries down by one index.
                        playEffectChannels.RemoveAt(i);
                    }
                }
            }
            else break;
        }
    }

    public void OnSetIsBGMOn(bool _isOn)
    {
        // When DataManager's stored flag is off, music is muted and paused whatever _isOn says.
        if(!DataManager.Instance.IsBGMOn)
        {
            bgmChannel.volume = 0;
            // Pause and UnPause keep the playback position, so turning music back on resumes
            // mid-track.
            bgmChannel.Pause();
            return;
        }

        if (_isOn)
        {
            bgmChannel.volume = 1;
            bgmChannel.UnPause();
        }
        else
        {
            bgmChannel.volume = 0;
            bgmChannel.Pause();
        }
    }
    public void OnSetIsEffectOn(bool _isOn)
    {        
        // Volume is set on both lists, so a source keeps its level whichever list it moves to
        // later.
        if (!DataManager.Instance.IsEffectOn)
        {
            for (int i = 0; i < standbyEffectChannels.Count; ++i)
            {
                standbyEffectChannels[i].volume = 0;
                
            }
            for (int i = 0; i < playEffectChannels.Count; ++i)
            {
                playEffectChannels[i].volume = 0;
            }

            return;
        }

        if (_isOn)
        {
            for (int i = 0; i < standbyEffectChannels.Count; ++i)
            {
                standbyEffectChannels[i].volume = 1;
            }
            for (int i = 0; i < playEffectChannels.Count; ++i)
            {
                playEffectChannels[i].volume = 1;
            }
        }
        else
        {
            for (int i = 0; i < standbyEffectChannels.Count; ++i)
            {
                standbyEffectChannels[i].volume = 0;
            }
            for (int i = 0; i < playEffectChannels.Count; ++i)
            {
                playEffectChannels[i].volume = 0;
            }
        }
    }

    public void SetSlow()
    {
        // Stopping by name first restarts the window: a second call 4 seconds in gives a fresh 6
        // seconds from that call.
        StopCoroutine("Slow");
        StartCoroutine("Slow");
    }

    IEnumerator Slow()
    {
        bgmChannel.pitch = 0.7f;

        // Only standby sources get the lowered pitch here, while the restore after the wait covers
        // music, standby and playing sources.
        for (int i = 0; i < standbyEffectChannels.Count; ++i)
            standbyEffectChannels[i].pitch = 0.7f;

        yield return new WaitForSeconds(6f);

        bgmChannel.pitch = 1f;

        for (int i = 0; i < standbyEffectChannels.Count; ++i)
            standbyEffectChannels[i].pitch = 1f;

        for (int i = 0; i < playEffectChannels.Count ; ++i)
            playEffectChannels[i].pitch = 1f;
    }
}
