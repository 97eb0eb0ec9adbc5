/*
 * Singleton on the GameManager object that plays looping background music on one AudioSource and
 * one-shot effects on another. Init must run before any playback, since it creates the listener
 * and both sources, each at full volume when GameDataManager.IsSoundOn and silent otherwise. Clips
 * load synchronously from the sounds bundle by enum name and are cached, so each is loaded once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            return m_Instance;
        }
    }

    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;

    private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

    public void Init()
    {
        m_AudioListener = gameObject.AddComponent<AudioListener>();

        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASBGM.loop = true;
        m_ASBGM.playOnAwake = false;
        m_ASBGM.volume =GameDataManager.IsSoundOn?1:0;
        m_ASEffect = gameObject.AddComponent<AudioSource>();
        m_ASEffect.playOnAwake = false;
        m_ASEffect.volume =GameDataManager.IsSoundOn?1:0;
    }

    public void PlayBGM(SoundName SoundName)
    {
        AudioClip bgm;
        if (!m_ACDic.TryGetValue(SoundName, out bgm))
        {
            bgm = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, bgm);
        }

        // Asking for the clip already playing does nothing, so the music does not restart; any
        // other clip replaces the current one and plays from the start.
        if (m_ASBGM.isPlaying)
        {
            if (m_ASBGM.clip == bgm)
                return;
            m_ASBGM.clip = bgm;
            m_ASBGM.Play();
        }
        else
        {
            m_ASBGM.clip = bgm;
            m_ASBGM.Play();
        }
    }

    public void PlayEffect(SoundName SoundName, float VolumeScale = 1f)
    {
        AudioClip effect;
        if (!m_ACDic.TryGetValue(SoundName, out effect))
        {
            effect = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, effect);
        }
        m_ASEffect.PlayOneShot(effect, VolumeScale);
    }

    public void PlayEffect(string SoundName, float VolumeScale = 1f)
    {
        // Enum.Parse needs the exact member name and throws on any other string, including empty.
        global::SoundName name =  (global::SoundName)System.Enum.Parse(typeof(global::SoundName), SoundName);
        PlayEffect(name,VolumeScale);
    }

    /// <summary>
    /// The volume and pitch setters apply one value to both sources.
    /// </summary>
    public void SetSoundVolume(float Value)
    {
        m_ASEffect.volume = m_ASBGM.volume = Value;
    }

    public void SetSoundScale(float Value)
    {
        m_ASEffect.pitch = m_ASBGM.pitch = Value;
    }
}
