using UnityEngine;

public class SoundController : MonoBehaviour 
{
    public static SoundController m_pIns = null;
    /// <summary>
    /// Sound AudioClip array
    /// </summary>
    public AudioClip[] m_SoundArray;

    private AudioSource[] m_SoundSources;
    /// <summary>
    /// -1 means no source has been used yet, so no source is skipped in the reuse pass.
    /// </summary>
    private int m_LastSoundUsePlayerIndex = -1;
	// Use this for initialization
	void Start () 
    {
	}

    void Awake()
    {
        m_pIns = this;
        // The pool is every AudioSource on this object, fetched in Awake so that other scripts'
        // Start can already play.
        m_SoundSources = gameObject.GetComponents<AudioSource>();
    }

    // Update is called once per frame
    void Update () {
	
    }

    /// <summary>
    /// The name of the sound in the m_SoundArray; as the sound name
    /// </summary>
    public void PlaySoundByName(string SoundName)
    {
        //Find The m_SoundArray AudioClip By The given name
        AudioClip RequestSoundClip = null;
        // The last clip with a matching name wins if names repeat; no match means nothing plays.
        for ( int i = 0; i < m_SoundArray.Length; i++)
        {
            if (m_SoundArray[i].name == SoundName)
                RequestSoundClip = m_SoundArray[i];
        }

        if (null == RequestSoundClip)
        {
            return;
        }

        //One : already this Clip is playing on some audiosource; just modify its Volume and play!
        for (int i = 0; i < m_SoundSources.Length; i++)
        {
            //already had a playing one! just using it!
            if (m_SoundSources[i].isPlaying && m_SoundSources[i].clip.name == SoundName)
            {
                // The effect volume is read again at each play, so later volume changes apply to
                // the next effect.
                if (null != AudioManager.m_pIns)
                {
                    m_SoundSources[i].volume = AudioManager.m_pIns.m_SoundVolume;
                }
                //reset the clip!
                m_SoundSources[i].clip = RequestSoundClip;
                m_SoundSources[i].Play();
                m_LastSoundUsePlayerIndex = i;
                return;
            }
        }


        //Two : no playing one! the first not playing one! just using it!
        int wIndex_hasAudioPlayerIndex = 0;
        for (; wIndex_hasAudioPlayerIndex < m_SoundSources.Length; wIndex_hasAudioPlayerIndex++)
        {
            if (m_SoundSources[wIndex_hasAudioPlayerIndex].isPlaying == false)
            {
                if (null != AudioManager.m_pIns)
                {
                    m_SoundSources[wIndex_hasAudioPlayerIndex].volume = AudioManager.m_pIns.m_SoundVolume;
                }
                //reset the clip!
                m_SoundSources[wIndex_hasAudioPlayerIndex].clip = RequestSoundClip;
                m_SoundSources[wIndex_hasAudioPlayerIndex].Play();
                m_LastSoundUsePlayerIndex = wIndex_hasAudioPlayerIndex;
                return;
            }
        }
        
        //Three : all Clip are playing! just reuse an AudioSource other than the last used one!
        if (
            wIndex_hasAudioPlayerIndex == m_SoundSources.Length
            )
        {
            //the first one that is not the last used will be replaced!
            for (int i = 0; i < m_SoundSources.Length; i++)
            {
                // Skips the source used last so the newest effect is not cut off; the first other
                // source is taken, so with a pool of one nothing plays.
                if (i == m_LastSoundUsePlayerIndex)
                {
                    continue;
                }

                if ( null != AudioManager.m_pIns)
                {
                    m_SoundSources[i].volume = AudioManager.m_pIns.m_SoundVolume;
                }
                //reset the clip!
                m_SoundSources[i].clip = RequestSoundClip;
                m_SoundSources[i].Play();
                m_LastSoundUsePlayerIndex = i;
                return;                
            }
            return;
        }
    }
}
