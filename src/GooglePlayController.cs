/*
 * Keeps one persistent controller for the Play Games platform that handles sign-in, leaderboard
 * score reports, achievements and their UIs. Init must run before any Social call so those calls
 * go through Play Games. If the user declines a login, that choice is saved in player data, and
 * automatic sign-in at startup is skipped from then on until an explicit SignIn succeeds. Sign-in,
 * leaderboard and achievement actions started by the user fire m_googlePlayError when they fail,
 * and each successful sign-in hides m_signInButton.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.Events;

/// <summary>
/// Marked serializable so the failure event can be wired in the inspector.
/// </summary>
[System.Serializable]
public class GooglePlayEvent : UnityEvent{}
public class GooglePlayController : MonoBehaviour 
{
    private static GooglePlayController m_instance = null;
    public static GooglePlayController Instance
    {
        get { return m_instance; }
    }

    public GameObject m_signInButton;
    public GooglePlayEvent m_googlePlayError;
    private bool m_canceledLogin;
    public bool CanceledLogin
    {
        get { return m_canceledLogin; }
        set { m_canceledLogin = value; }
    }

    void Awake()
    {
        // A later copy destroys its own object, so the first instance survives scene loads and
        // stays in Instance.
        if (m_instance != null)
            Destroy(this.gameObject);
        else
        {
            m_instance = this.gameObject.GetComponent<GooglePlayController>();
            DontDestroyOnLoad(m_instance);
        }
    }

    public void Init()
    {
        // Loads the saved cancel state first so StartupSignIn can respect an earlier refusal.
        m_canceledLogin = PlayerDataController.PlayerData.GetGooglePlayCancelState();
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    public void StartupSignIn()
    {
        // Startup sign-in fails silently: it records and saves the refusal but fires no error
        // event.
        if (!m_canceledLogin)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    m_signInButton.SetActive(false);
                }
                else
                {
                    m_canceledLogin = true;
                    PlayerDataController.PlayerData.SetGooglePlayCancelState(m_canceledLogin);
                }
            });
        }
    }
    
    /*********************************************
    *** USER LOGIN 
    *********************************************/

    public void SignIn()
    {
        // Unlike the startup path, an explicit sign-in clears the saved refusal when it succeeds
        // and fires the error event when it fails.
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                m_signInButton.SetActive(false);
                m_canceledLogin = false;
                PlayerDataController.PlayerData.SetGooglePlayCancelState(m_canceledLogin);
            }
            else
            {
                m_canceledLogin = true;
                PlayerDataController.PlayerData.SetGooglePlayCancelState(m_canceledLogin);
                m_googlePlayError.Invoke();
            }
        });
    }

    public void CheckAuthenticated()
    {
        if (!Social.localUser.authenticated)
        {
            m_signInButton.SetActive(true);
        }
        else
        {
            m_signInButton.SetActive(false);
        }
    }

    /// <summary>
    /// Scenes hand in their own button, which is shown or hidden straight away to match the current
    /// login state.
    /// </summary>
    public void SetSignInButton(GameObject button)
    {
        m_signInButton = button;
        CheckAuthenticated();
    }

    /************************************************
     *** Leaderboard
    ************************************************/
    public void SetHighScore(int score)
    {
        // The report's result is ignored.
        Social.ReportScore(score, KingSwingGooglePlayServices.leaderboard_kings_of_swing, (bool success) => { });
    }

    /*************************************************
     *** LEADERBOARD
    *************************************************/

    public void ShowLeaderboard()
    {
        //if the user is authenticated, show the leaderboard
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(KingSwingGooglePlayServices.leaderboard_kings_of_swing);
        }
        else
        {
            //otherwise, authenticate and then show leaderboard
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI(KingSwingGooglePlayServices.leaderboard_kings_of_swing);
                    m_signInButton.SetActive(false);
                }
                else
                {
                    m_googlePlayError.Invoke();
                }
            });
        }
    }


    /**********************************************
     * ACHIEVEMENTS
    **********************************************/
    public void UnlockScoreAchievement(int score)
    {
        // Thresholds add up: a score of 25 reports the first three achievements, each at full
        // progress, and every call reports them again.
        if (score >= 3)
            Social.ReportProgress(KingSwingGooglePlayServices.achievement_baby_steps, 100, (bool success) => { });
        if (score >= 10)
            Social.ReportProgress(KingSwingGooglePlayServices.achievement_count_swing, 100, (bool success) => { });
        if (score >= 20)
            Social.ReportProgress(KingSwingGooglePlayServices.achievement_baron_swing, 100, (bool success) => { });
        if (score >= 40)
            Social.ReportProgress(KingSwingGooglePlayServices.achievement_duke_swing, 100, (bool success) => { });
        if (score >= 80)
            Social.ReportProgress(KingSwingGooglePlayServices.achievement_prince_swing, 100, (bool success) => { });
        if (score >= 100)
            Social.ReportProgress(KingSwingGooglePlayServices.achievement_king_swing, 100, (bool success) => { });
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // Same sign-in-then-show pattern as the leaderboard.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                    m_signInButton.SetActive(false);
                }
                else
                {
                    m_googlePlayError.Invoke();
                }
            });
        }
    }

}
