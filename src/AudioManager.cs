/*
 * Keeps the current music AudioSource and the music and sound volume levels, reached by other
 * scripts through the static instance set in Awake. Volume, mute and pause calls only affect
 * playback after SetSourceAndPlay has set a source. Until then, they return early. The pause flag
 * also decides whether raising the volume restarts the music.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager m_pIns = null;

    private AudioSource m_MusicSource;
    public float m_MusicVolume = 1.0f;
    public float m_SoundVolume = 1.0f;
    public bool m_bEnablePlay = true;
    private void Awake()
    {
        m_pIns = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
    }

    public void UpdateMusicVolume(float volume)
    {
        // Changes under 0.01 are ignored. For example, 0.995 against 1.0 keeps the old level.
        if (Mathf.Abs(m_MusicVolume - volume) < 0.01f)
        {
            return;
        }
        m_MusicVolume = volume;
        // The level is stored even with no source, and SetSourceAndPlay applies it later.
        if (null == m_MusicSource)
        {
            return;
        }
        m_MusicSource.volume = m_MusicVolume;
        // Raising the volume above 0.1 starts music that is stopped, unless it is paused.
        if (volume > 0.1f && m_bEnablePlay && !m_MusicSource.isPlaying)
        {
            m_MusicSource.Play();
        }
    }         

    public void UpdateSoundVolume(float volume)
    {
        // This value is only stored here. Sound players read it each time they play.
        m_SoundVolume = volume;
    }

    public void SetSourceAndPlay(AudioSource audioSource, bool IsLoop)
    {
        if (audioSource != null)
        {
            if (m_MusicSource != null)
            {
                // Stopping the old source keeps only one music track playing.
                m_MusicSource.Stop();
            }

            m_MusicSource = audioSource;
            audioSource.loop = IsLoop;
            audioSource.volume = m_MusicVolume;
            audioSource.Play();
        }
        else
        {
            Debug.LogError("audioSource at SetSource in AudioManager");
        }
    }

    /// <summary>
    /// 设置静音
    /// </summary>
    public void SetMute(bool able)
    {
        if (null == m_MusicSource)
        {
            return;
        }
        m_MusicSource.mute = able;
    }

    /// <summary>
    /// 设置暂停播放
    /// </summary>
    public void SetPause(bool able)
    {
        if (m_bEnablePlay == able)
        {
            return;
        }        
        // With no source, the pause flag stays unchanged.
        if (m_MusicSource == null)
        {
            return;
        }
        m_bEnablePlay = able;
        if(m_bEnablePlay)
            m_MusicSource.Play();
        else
            m_MusicSource.Pause();            
    }

    // Update is called once per frame
    void Update()
    {
    }
}
