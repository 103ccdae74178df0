/*
 * Shows the level date and a countdown of LevelSettings.GameSecond, ticking once per second of
 * physics time while the game has started. Levels above 1000 skip ticking and keep the 00:00 set
 * at Start.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Clock : MonoBehaviour {

	public Text TimeText;
	public Text DateText;

	public AudioSource TenSecondLeft;
	public bool TenWas = false;

	public AudioSource StopGame;
	public bool StopWas = false;

	// Use this for initialization
	void Start () {

		DateTime cdt = LevelSettings.CurrentDate;
		string date = string.Empty;
		date = cdt.Day.ToString("D2") + "/" + cdt.Month.ToString("D2") + "/" + cdt.Year.ToString();
		DateText.text = date;
		TimeText.text = "00:00";
		
	}

	private float second = 1;
	//Каждый кадр общитываем тик часов
	private void FixedUpdate()
	{
		if (LevelSettings.CurrentLvl > 1000)
			return;

		if (second > 0)
		{
			second -= Time.deltaTime;
		}
		else
		{
			second = 1;

			if (LevelSettings.GameStart)
			{
				LevelSettings.GameSecond--;

				// GameStop is raised one tick after the clock shows 0, when the counter reaches
				// -2; from -1 on, the display no longer updates.
				if (LevelSettings.GameSecond < -1)
				{
					LevelSettings.GameStop = true;
				}
			}

			if (LevelSettings.GameSecond < 0)
			{
				return;
			}

			TimeSpan interval = TimeSpan.FromSeconds(LevelSettings.GameSecond);
			DateTime cdt = LevelSettings.CurrentDate;

			string time = string.Empty;
			string date = string.Empty;

			time = interval.Minutes.ToString("D2") + ":" + interval.Seconds.ToString("D2");
			date = cdt.Day.ToString("D2") + "/" + cdt.Month.ToString("D2") + "/" + cdt.Year.ToString();

			TimeText.text = time;
			DateText.text = date;

			// Each warning plays once per Clock instance: the beep when under 10 s remain, the
			// stop sound when 0 is shown.
			if(!TenWas && LevelSettings.GameSecond < 10)
			{
				TenWas = true;
				if(TenSecondLeft != null)
					TenSecondLeft.Play();
			}

			if(!StopWas && LevelSettings.GameSecond <= 0)
			{
				StopWas = true;
				StopGame.Play();
			}
		}
	}
}
