/*
 * Holds the run's state and shows its panels: the pause button toggles between Game and Pause and
 * stops game time with timeScale 0, and OnWon or OnLost switch to a final state and open the
 * result panel.
 */
using UnityEngine;

public class NGameMenu : MonoBehaviour
{
    public enum EState { Game, Pause, WaitForLeverAction, Won, Lost }

    public static NGameMenu Instance;
    public EState State;

    public GameObject pausePanel;
    public GameObject wonPanel;
    public GameObject gameOverPanel;
    public GameObject lostPanel;

    void Awake()
    {
        Instance = this;
        State = EState.Game;
    }

    // Leaving the scene while paused must not leave the next one frozen.
    void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void OnWon()
    {
        State = EState.Won;
        // When UICoinCounter's GameOver flag is set, a win opens the game-over panel in place of
        // the won panel.
        if (UICoinCounter.Instance.GameOver)
        {
            gameOverPanel.SetActive(true);
        }
        else
        {
            wonPanel.SetActive(true);
        }
    }

    public void OnLost()
    {
        State = EState.Lost;
        lostPanel.SetActive(true);
    }

    public void OnPauseButton_Click()
    {
        // In WaitForLeverAction, Won or Lost the click does nothing.
        if (State == EState.Pause)
        {
            State = EState.Game;
            Time.timeScale = 1;
            pausePanel.SetActive(false);
        }
        else if (State == EState.Game)
        {
            State = EState.Pause;
            Time.timeScale = 0;
            pausePanel.SetActive(true);
        }
    }
}
