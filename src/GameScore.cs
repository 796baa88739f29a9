/*
 * Holds the running score in a static singleton set in Awake, so other scripts can add to it from
 * Start or later; each change refreshes the on-screen score text.
 */
using UnityEngine;
using TMPro;

public class GameScore : MonoBehaviour
{
    public static GameScore gameScore;

    [Header("Score")]
    public int score;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI endScoreTextWin;
    public TextMeshProUGUI endScoreTextLose;

    void Awake()
    {
        gameScore = this;    
    }

    public void AddToScore(int amount)
    {
        score += amount;

        UpdateScoreText();
    }

    void UpdateScoreText()
    {
        scoreText.text = score.ToString();
    }

    private void Start()
    {
        UpdateScoreText();
    }
}
