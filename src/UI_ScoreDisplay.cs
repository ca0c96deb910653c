/*
 * Writes the current and best scores into two UI Text fields, turning each int into a string by
 * joining it to an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ScoreDisplay : MonoBehaviour {

    public Text m_currentScoreUI;
    public Text m_highScoreUI;

    public void DisplayCurrentScore(int currentScore)
    {
        m_currentScoreUI.text = string.Empty + currentScore;
    }

    public void DisplayHighScore(int highScore)
    {
        m_highScoreUI.text = string.Empty + highScore;
    }
}
