/*
 * Shows the win or lose panel, copies the final score into that panel's text with group
 * separators, and loads the MainMenu scene three seconds later through Invoke. Other scripts reach
 * it through the static gameState set in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameState : MonoBehaviour
{
    public static GameState gameState;

    public GameObject wonPanel;
    public GameObject losePanel;

    void Awake()
    {
        gameState = this;
    }

    public void Won()
    {
        wonPanel.SetActive(true);
        GameScore.gameScore.endScoreTextWin.text = GameScore.gameScore.score.ToString("n0");
        Invoke("LoadMenu", 3f);
    }

    public void Lose()
    {
        losePanel.SetActive(true);
        GameScore.gameScore.endScoreTextLose.text = GameScore.gameScore.score.ToString("n0");
        Invoke("LoadMenu", 3f);
    }

    void LoadMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
