/*
 * Tracks the player's current score, stored best and alive state. Scored receives each new total,
 * updates the display, plays a sound, saves when the total beats the stored best, and reports
 * achievements. The first time a life beats the best, the crown and the high-score event fire.
 * Falling kills the player once they drop fast enough, and after 0.8 seconds the score is saved
 * and the death event fires.
 */
using UnityEngine;
using GooglePlayGames;
using System.Collections;
using UnityEngine.Events;

[System.Serializable]
public class PlayerEvent : UnityEvent<Player>{}

public class Player : MonoBehaviour {

    public Crown m_crown;
    public UI_ScoreDisplay m_scoreDisplay;
    public PlayerEvent m_beatHighScoreEvent;
    public PlayerEvent m_PlayerDeadEvent;
    private int m_score;
    private int m_highScore;
    private bool m_isAlive;
    private bool m_beatHighScore;
    private Rigidbody2D m_rigidbody;
    private bool m_attemptedSaveOnDead;
    private GameObject m_parent;

    public int CurrentScore
    {
        get { return m_score; }
    }

    public bool PlayerAlive
    {
        get { return m_isAlive; }
    }

    public bool BeatHighScore
    {
        get { return m_beatHighScore; }
    }

    public int HighScore
    {
        get 
        { 
            // Returns the larger of the stored best and the current score, e.g. 15 when the best
            // is 12 and the score is 15.
            return m_highScore < m_score ? m_score : m_highScore; 
        }

        set { m_highScore = value; }
    }

	public void Start() 
    {
        // Without player data, control goes back to scene 0 and none of the setup below runs.
        if (!PlayerDataController.PlayerData)
        {
            Application.LoadLevel(0);
            return;
        }
        m_isAlive = true;
        m_beatHighScore = false;
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
        m_score = 0;
        m_parent = gameObject.transform.parent.gameObject;
        m_highScore = PlayerDataController.PlayerData.GetHighScore();
        m_scoreDisplay.DisplayHighScore(m_highScore);
    }

    public void Scored(int score)
    {
        // The argument replaces the score; it is not added to it.
        m_score = score;
        m_scoreDisplay.DisplayCurrentScore(m_score);
        // m_highScore keeps the best stored at start, so this flag is what stops the crown and the
        // event from firing again later in the same life.
        if (m_score > m_highScore && !m_beatHighScore )
        {
            SoundController.PlayerAudioComponent.PlayHighScoreSound();
            m_beatHighScore = true;
            m_crown.OnPlayerReached(this);
            m_beatHighScoreEvent.Invoke(this);
        }
        else
        {
            SoundController.PlayerAudioComponent.PlayArmAttachedSound();
        }
        if (m_score > m_highScore)
        {
            m_scoreDisplay.DisplayHighScore(m_score);
        }
        SaveScore();
        GooglePlayController.Instance.UnlockScoreAchievement(score);
    }

    public void SaveScore()
    {
        if (m_score > m_highScore)
        {
            PlayerDataController.PlayerData.UpdateScoreToSave(m_score);
        }
    }

    public void Falling()
    {
        // Falls faster than 8 units per second downward, e.g. a speed of -9, count as death, and
        // m_isAlive makes this happen only once.
        if(m_rigidbody.velocity.y < -8 && m_isAlive)
        {
            SoundController.PlayerAudioComponent.PlayPlayerDeadSound();
            m_crown.OnPlayerDead(this);
            m_isAlive = false;
            StartCoroutine(WaitForRestart(0.8f));
        }
    }

    IEnumerator WaitForRestart(float timeSeconds)
    {
        yield return new WaitForSeconds(timeSeconds);
        // Saves again before telling listeners the player died.
        SaveScore();
        m_PlayerDeadEvent.Invoke(this);
    }
}
