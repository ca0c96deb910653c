/*
 * Sound on/off button. Start shows the sprite for the saved state, and each click flips the state,
 * swaps the sprite, mutes or unmutes the shared audio source and stores the choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SoundToggle : MonoBehaviour {

	public Sprite           m_onSprite;
	public Sprite           m_offSprite;
	private Image           m_image;
	private bool            m_toogleState = true;
	
	void Awake()
	{
		m_image = GetComponent<Image>();
	}
	
	void Start()
	{
		// The saved setting replaces the default of true before the first sprite is chosen.
		m_toogleState = PlayerDataController.PlayerData.GetSoundState();
		if(m_toogleState)
		{
            m_image.sprite = m_onSprite;
		}
		else
		{
            m_image.sprite = m_offSprite;
		}
	}
	
	public void OnClick()
	{
		m_toogleState = !m_toogleState;
		if(m_toogleState)
			m_image.sprite = m_onSprite;
		else
			m_image.sprite = m_offSprite;
		
		SoundController.SoundComponent.mute = !m_toogleState;
		PlayerDataController.PlayerData.SetSoundState(m_toogleState);
	}

}
