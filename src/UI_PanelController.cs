/*
 * Menu panel hooks. On Start it registers its sign-in and no-ads buttons with the Google Play and
 * shop controllers, and its public methods pass button presses on to those controllers or play a
 * click sound.
 */
using UnityEngine;

public class UI_PanelController : MonoBehaviour {

    public GameObject m_signInButton;
    public GameObject m_noAdvertButton;

    [Range(0, 1)]
    public float m_buttonAudioVolume    = 1.0f;

    public AudioClip m_buttonAudio;

    // Use this for initialization
    void Start () {
        GooglePlayController.Instance.SetSignInButton(m_signInButton);
        SoomlaShopController.Instance.SetNoAdsButton(m_noAdvertButton);
    }

    public void SignIn()
    {
        GooglePlayController.Instance.SignIn();
    }

    public void ShowLeaderBoard()
    {
        // Pushes the stored high score to Google Play before the leaderboard opens.
        GooglePlayController.Instance.SetHighScore(PlayerDataController.PlayerData.GetHighScore());
        GooglePlayController.Instance.ShowLeaderboard();
    }

    public void ShowAchievements()
    {
        GooglePlayController.Instance.ShowAchievements();
    }

    public void RemoveAds()
    {
        SoomlaShopController.Instance.BuyNoMoreAds();
    }

    public void ButtonSound()
    {
        // The click volume is the inspector volume times the global effect level; for example, 0.5
        // × 0.8 gives 0.4.
        SoundController.SoundComponent.PlayOneShot (m_buttonAudio , (SoundController.SoundEffectLevel * m_buttonAudioVolume));
    }
}
