/*
 * Owns one persistent AudioSource that all game sound plays through, along with static volume
 * levels and the PlayerAudio on the same object. The first instance to wake publishes these in
 * statics and survives scene loads; later copies destroy themselves. Each level defaults to 1, and
 * callers multiply it into each clip's volume.
 */
using UnityEngine;


public class SoundController : MonoBehaviour 
{

	private static AudioSource        m_SoundComponent;
    public  static PlayerAudio        PlayerAudioComponent;
    public static AudioSource        SoundComponent 
	{
		get { return m_SoundComponent; }
	}

	private static float              m_SoundEffectLevel = 1;
	public static float SoundEffectLevel
	{
		get { return m_SoundEffectLevel; }
		set { m_SoundEffectLevel = value;  }
	}

	private static float              m_UIEffectLevel = 1;
	public static float UIEffectLevel
	{
		get { return m_UIEffectLevel; }
		set { m_UIEffectLevel = value; }
	}


	private static float              m_MusicEffectLevel = 1;
	public static float MusicEffectLevel
	{
		get { return m_MusicEffectLevel; }
		set { m_MusicEffectLevel = value;  }
	}

    void Awake()
    {
        if (m_SoundComponent != null)
        {
            Destroy (gameObject);
            return;
        }

		m_SoundComponent = GetComponent<AudioSource> ();
        PlayerAudioComponent = gameObject.GetComponent <PlayerAudio>();

		// Adds an AudioSource when the object has none, so SoundComponent is set from here on.
		if(m_SoundComponent == null)
			m_SoundComponent = gameObject.AddComponent<AudioSource>();
		
		DontDestroyOnLoad(m_SoundComponent);
    }
	
	/// <summary>
	/// Sets the game and UI effect levels together; the music level is left unchanged.
	/// </summary>
	public static void SetSoundEffectLevel(float level)
	{
		m_SoundEffectLevel = level;
		m_UIEffectLevel = level;
	}

}
