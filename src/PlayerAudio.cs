/*
 * Plays the player's sound effects through the shared SoundController audio source, scaling each
 * clip's inspector volume by the global effect level. PreLoadSoundAssets must run before any play
 * method, because it loads every clip from Resources; it also plays four of them once at zero
 * volume. Grab sounds step through a fixed order of clip indices that runs back and forth. Press
 * and release sounds play only when the input state changes.
 */
using UnityEngine;

public class PlayerAudio : MonoBehaviour
{
	private AudioClip[]    m_playerGrabSounds;
	private AudioClip      m_playerDeadSound;
	private AudioClip      m_playerHighScoreSound;
	private AudioClip      m_playerPressDown;
	private AudioClip      m_playerPressUp;
	
	[Range(0,1)] public float m_playerGrabVolume        = 1f;
	[Range(0,1)] public float m_playerHighScoreVolume   = 1f;
	[Range(0,1)] public float m_playerDeadVolume       = 1f;
	[Range(0,1)] public float m_playerInputUpVolume    = 1f;
	[Range(0,1)] public float m_playerInputDownVolume  = 1f;

	private bool           m_lastInput;
	/// <summary>
	/// Maps each step of the grab sequence to a clip index in m_playerGrabSounds; index 3 is
	/// skipped and 7 is the largest, so at least eight grab clips must be loaded.
	/// </summary>
	private int[]          m_soundOrder;
	private int            m_clipIndex;
	/// <summary>
	/// Either +1 or -1: the direction m_clipIndex moves after each grab sound.
	/// </summary>
	private int            m_playForward;

	public void Start()
	{
		m_soundOrder = new int[8];
		m_clipIndex = 0;
		m_playForward = 1;

		m_soundOrder[0] = 0;
		m_soundOrder[1] = 1;
		m_soundOrder[2] = 2;
		m_soundOrder[3] = 4;
		m_soundOrder[4] = 5;
		m_soundOrder[5] = 6;
		m_soundOrder[6] = 7;
		m_soundOrder[7] = 6;
	}

	public void PreLoadSoundAssets()
	{
		m_playerGrabSounds = Resources.LoadAll<AudioClip>("Sounds/Player/GrabSounds");
		m_playerDeadSound = Resources.Load<AudioClip>    ("Sounds/Player/Dead");
		m_playerHighScoreSound = Resources.Load<AudioClip>    ("Sounds/Player/HighScore");
		m_playerPressDown  = Resources.Load<AudioClip>   ("Sounds/Player/Down");
		m_playerPressUp    = Resources.Load<AudioClip>   ("Sounds/Player/Up");

		SoundController.SoundComponent.PlayOneShot (m_playerDeadSound,0.0f);
		SoundController.SoundComponent.PlayOneShot (m_playerHighScoreSound,0.0f);
		SoundController.SoundComponent.PlayOneShot (m_playerPressDown,0.0f);
		SoundController.SoundComponent.PlayOneShot (m_playerPressUp,0.0f);
		m_lastInput = false;
	}

	public void ResetArmAttachIndex()
	{
		m_clipIndex = 0;
	}

	public void PlayArmAttachedSound()
	{
		SoundController.SoundComponent.PlayOneShot(m_playerGrabSounds [m_soundOrder[m_clipIndex]], m_playerGrabVolume * SoundController.SoundEffectLevel);

		// The index bounces between the ends, so the steps run 0..7, then 6..0, then 1 again.
		// After ResetArmAttachIndex the direction may still be -1, but the <= 0 check turns it
		// forward before the index moves.
		if(m_clipIndex >= 7)
			m_playForward = -1;
		else if(m_clipIndex <= 0)
			m_playForward = 1;

		m_clipIndex = m_clipIndex + m_playForward;
	}

	public void PlayInputSound(bool isDown)
	{
		// Repeated calls with the same state play nothing, so FixedUpdate can call this every
		// step; m_lastInput changes only when a sound was played.
		if(isDown != m_lastInput)
		{
			if(isDown)
				SoundController.SoundComponent.PlayOneShot(m_playerPressDown,m_playerInputDownVolume * SoundController.SoundEffectLevel);
			else if(!isDown)
				SoundController.SoundComponent.PlayOneShot(m_playerPressUp,m_playerInputUpVolume * SoundController.SoundEffectLevel);
		}
		else
			return;
		m_lastInput = isDown;
	}

	public void PlayHighScoreSound()
	{
		SoundController.SoundComponent.PlayOneShot (m_playerHighScoreSound , m_playerHighScoreVolume * SoundController.SoundEffectLevel);
	}

	public void PlayPlayerDeadSound()
	{
		SoundController.SoundComponent.PlayOneShot (m_playerDeadSound , m_playerDeadVolume * SoundController.SoundEffectLevel);
	}
}
