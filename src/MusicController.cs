using UnityEngine;

/// <summary>
/// Music using the AudioManager to play
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController m_pIns = null;
    /// <summary>
    /// Music AudioSource array
    /// </summary>
    public AudioSource[] m_audioSource;

    /// <summary>
    /// if the audio can be loop
    /// </summary>
    public bool m_bNeedLoop = true;  

    // Use this for initialization
    void Start ()
    {
        //Play Orignal MusicBynCode
        PlayOriginalMusic();
    }

    private void Awake()
    {
        m_pIns = this;
    }
    
    /// <summary>
    /// Play Music By the given index in the array
    /// </summary>
    public void PlayMusicByIndex(int MusicIndex)
    {
        // MusicIndex counts from 1: index 1 plays m_audioSource[0]. Zero or a value past the array
        // length throws.
        if( null != m_audioSource[MusicIndex-1] && null != AudioManager.m_pIns)
        {
            AudioManager.m_pIns.SetSourceAndPlay(m_audioSource[MusicIndex-1], m_bNeedLoop);
        }
    }
    
    /// <summary>
    /// Play Orignal music file on this game object
    /// </summary>
    public void PlayOriginalMusic()
    {
        // Runs from Start, after every Awake, so AudioManager.m_pIns is already set when it exists
        // in the scene.
        AudioSource OriginalAudioSource = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
        if( null != OriginalAudioSource && null != AudioManager.m_pIns)
        {
            AudioManager.m_pIns.SetSourceAndPlay(OriginalAudioSource, m_bNeedLoop);
        }
    }
}
