/*
 * Keeps the score counters and shows end-of-game panels for the one- and two-player modes. Score
 * and GameOver pick the mode from whether PlayerAimingD.Instance is set, and in two-player mode
 * they route by the arrow tag "One" or "Two". Both use the shared game-over flag on
 * GlobalVariables. Timer reads the two counters and panels directly when time runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreController : MonoBehaviour
{
    public static ScoreController Instance;
    public Text score;
    public Text scoreTwo;
    public int scoreCount;
    public int bestScoreCount;
    public int scoreCountTwo;
    public Text ScorePanelGameOver;
    public GameObject PanelGameOver;
    public GameObject OnePlayerWin;
    public GameObject TwoPlayerWin;
    public GameObject mainPanel;
    public GameObject DrawPlayer;
    public GameObject panelPause;

    public Text bestScore;
    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// In one-player mode points count only until the game is over. In two-player mode there is no
    /// game-over check, and a tag other than "One" or "Two" adds nothing.
    /// </summary>
    public void Score(int countScore, string parrentArrow = null)
    {
        //for one player
        if (PlayerAimingD.Instance)
        {
            if (!GlobalVariables.Instance.GetGameOver())
            {
                scoreCount += countScore;
                score.text = scoreCount.ToString();
            }
        }
        else
        {
            //two player
            if (parrentArrow == "One")
            {
                scoreCount += countScore;
                score.text = scoreCount.ToString();
            }
            else if (parrentArrow == "Two")
            {
                scoreCountTwo += countScore;
                scoreTwo.text = scoreCountTwo.ToString();
            }
        }
    }

    public void GameOver(string parrentArrow = null)
    {
        //for one player
        if (PlayerAimingD.Instance)
        {
            GlobalVariables.Instance.SetGameOver(true);
            ScorePanelGameOver.text = "Score: " + scoreCount.ToString();

            // The panels switch after a 1 second delay, while the flag and score text are set at
            // once.
            DOVirtual.DelayedCall(1f, () =>
            {
                PanelGameOver.SetActive(true);
                score.gameObject.SetActive(false);
                mainPanel.SetActive(false);
            });

            // PlayerPrefs returns 0 when no best score has been saved, so the first positive score
            // becomes the best.
            bestScoreCount = PlayerPrefs.GetInt("bestScore");
            if (scoreCount > bestScoreCount)
            {
                PlayerPrefs.SetInt("bestScore", scoreCount);
                bestScoreCount = scoreCount;
                bestScore.text = "Best Score: " + scoreCount.ToString();
            }
            else
            {
                bestScore.text = "Best Score: " + PlayerPrefs.GetInt("bestScore").ToString();
            }
        }
        else
        {
            //two player
            if (parrentArrow == "One")
            {
                // A game over caused by player one's arrow shows the player-two win panel.
                GlobalVariables.Instance.SetGameOver(true);

                DOVirtual.DelayedCall(1f, () =>
                {
                    TwoPlayerWin.SetActive(true);
                    mainPanel.SetActive(false);
                });
            }
            else if (parrentArrow == "Two")
            {
                // A game over caused by player two's arrow shows the player-one win panel.
                GlobalVariables.Instance.SetGameOver(true);

                DOVirtual.DelayedCall(1f, () =>
                {
                    OnePlayerWin.SetActive(true);
                    mainPanel.SetActive(false);
                });
            }
        }
    }

}
