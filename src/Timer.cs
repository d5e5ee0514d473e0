/*
 * Counts down a two-player match clock once a second and decides the winner when it reaches 0:00.
 * Timers stops if the game is already over. At zero it sets the game-over flag and shows the win
 * or draw panel from ScoreController's counters. Otherwise a 1 second DOTween delay runs Secund,
 * then Timers, then WriteTime, so each tick schedules the next.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
	public int minute;
	public int secund;
	public Text time;
	string tmin;
	string tsec;
	void Start()
	{
		Timers();

	}
	void Timers()
	{
		if (GlobalVariables.Instance.GetGameOver())
		{
			return;
		}
		if (minute == 0 && secund == 0)
		{
			GlobalVariables.Instance.SetGameOver(true);
			if (ScoreController.Instance.scoreCount > ScoreController.Instance.scoreCountTwo)
			{
				ScoreController.Instance.OnePlayerWin.SetActive(true);
				ScoreController.Instance.mainPanel.SetActive(false);

			}
			if (ScoreController.Instance.scoreCount < ScoreController.Instance.scoreCountTwo)
			{
				ScoreController.Instance.TwoPlayerWin.SetActive(true);
				ScoreController.Instance.mainPanel.SetActive(false);

			}
			if (ScoreController.Instance.scoreCount == ScoreController.Instance.scoreCountTwo)
			{
                ScoreController.Instance.DrawPlayer.SetActive(true);
                ScoreController.Instance.mainPanel.SetActive(false);

            }
            return;
		}
		// Passing false keeps the delay on scaled time, so the clock follows Time.timeScale.
		DOVirtual.DelayedCall(1f, () =>
		{
			Secund();
			Timers();
			WriteTime();			
		}, false);
	}

	void Minute()
	{
		minute--;
		secund = 60;
	}
	/// <summary>
	/// When seconds are at 0, Minute takes one minute and sets seconds to 60, and the decrement
	/// below gives 59. For example, 1:00 becomes 0:59.
	/// </summary>
	void Secund() {
		if (secund == 0)
		{
			Minute();
		}
		secund--;
	}
	/// <summary>
	/// Pads each field to two digits, so 3 minutes and 5 seconds show as "03:05".
	/// </summary>
	void WriteTime()
	{
		if (minute < 10)
		{
			tmin = "0" + minute;
		}
		else
		{
			tmin = minute.ToString();
		}
		if (secund < 10)
		{
			tsec = "0" + secund;
		}
		else
		{
			tsec = secund.ToString();
		}
		time.text = tmin + ":" + tsec;
	}
}
