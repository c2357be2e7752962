/*
 * Singleton that owns the tournament data and the player and machine assets. Awake sets fixed ball
 * speeds and rect scales for the endless and multiplayer players. It then takes TournamentsData
 * from the save and initialises it either at once or after a config download, calling Prepare in
 * both cases. The other methods unlock the next tournament after a win and count unlocked or won
 * tournaments across the main, weather and USA lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TournamentLogic : MonoBehaviourSingleton<TournamentLogic>
{
	[NonSerialized]
	public TournamentsData Data;

	public bool LoadWWW;

	public PlayerData PlayerEndless;

	public PlayerData PlayerMulti;

	public List<PlayerData> Players = new List<PlayerData>();

	public List<MachineData> Machines = new List<MachineData>();

	public string WWWData = string.Empty;

	private void Awake()
	{
		PlayerEndless.Score = 0f;
		PlayerEndless.BallSpeed = new Vector2(11f, 12f);
		PlayerEndless.RectScale = 1.8f;
		PlayerMulti.Score = 0f;
		PlayerMulti.BallSpeed = new Vector2(7f, 8f);
		PlayerMulti.RectScale = 2.5f;
		if (!LoadWWW)
		{
			if (Data == null)
			{
				Data = PersistenceData.Instance.SaveData.TournamentsData;
				Data.Init();
			}
		}
		else
		{
			// StartCoroutine runs loadConfig only up to its first yield, so Data is assigned
			// before the coroutine calls Init, and Prepare runs before that Init.
			StartCoroutine(loadConfig());
			Data = PersistenceData.Instance.SaveData.TournamentsData;
		}
		Data.Prepare();
	}

	public void UnlockNextTournament(Tournament tourCurr)
	{
		if (tourCurr.Type == Tournament.T_TYPE.MACHINE)
		{
			return;
		}
		if (WeatherManager.IsWeather(tourCurr.Id))
		{
			// Weather ids start at 200 and USA ids at 300, so subtracting the offset gives the
			// list index; id 203 unlocks TourWeatherArr[4] if it is still locked.
			int weatherIndex = tourCurr.Id - 200;
			if (Data.TourWeatherArr.Count - 1 > weatherIndex && Data.TourWeatherArr[weatherIndex + 1].Status == Tournament.T_LOCKED)
			{
				Data.TourWeatherArr[weatherIndex + 1].Status = 0;
			}
		}
		else if (WeatherManager.IsUSA(tourCurr.Id))
		{
			int usaIndex = tourCurr.Id - 300;
			if (Data.TourUSAArr.Count - 1 > usaIndex && Data.TourUSAArr[usaIndex + 1].Status == Tournament.T_LOCKED)
			{
				Data.TourUSAArr[usaIndex + 1].Status = 0;
			}
		}
		else if (Data.TourArr.Count - 1 > tourCurr.Id && Data.TourArr[tourCurr.Id + 1].Status == Tournament.T_LOCKED)
		{
			// Main tournaments use their id directly as the list index.
			Data.TourArr[tourCurr.Id + 1].Status = 0;
		}
	}

	public bool GetUnlockTournametsToChallange()
	{
		int mainCount = 0;
		for (int i = 0; i < Data.TourArr.Count; i++)
		{
			if (Data.TourArr[i].Status != Tournament.T_LOCKED)
			{
				mainCount++;
			}
		}
		// Returns true as soon as any single list reaches CHALLENGE_TOUR_LIMIT unlocked entries;
		// the counts are not summed across lists.
		if (mainCount >= Declaration.CHALLENGE_TOUR_LIMIT)
		{
			return true;
		}
		int weatherCount = 0;
		for (int j = 0; j < Data.TourWeatherArr.Count; j++)
		{
			if (Data.TourWeatherArr[j].Status != Tournament.T_LOCKED)
			{
				weatherCount++;
			}
		}
		if (weatherCount >= Declaration.CHALLENGE_TOUR_LIMIT)
		{
			return true;
		}
		int usaCount = 0;
		for (int k = 0; k < Data.TourUSAArr.Count; k++)
		{
			if (Data.TourUSAArr[k].Status != Tournament.T_LOCKED)
			{
				usaCount++;
			}
		}
		if (usaCount >= Declaration.CHALLENGE_TOUR_LIMIT)
		{
			return true;
		}
		return false;
	}

	public int GetUnlockTournamets(int season)
	{
		int count = 0;
		for (int i = 0; i < Data.TourArr.Count; i++)
		{
			if (Data.TourArr[i].Status != Tournament.T_LOCKED)
			{
				count++;
			}
		}
		// Season 1 returns the main count, 2 resets and returns only the weather count, and 3
		// returns only the USA count. Any other value falls through to the total of all three
		// lists.
		if (season == 1)
		{
			return count;
		}
		if (season == 2)
		{
			count = 0;
		}
		for (int j = 0; j < Data.TourWeatherArr.Count; j++)
		{
			if (Data.TourWeatherArr[j].Status != Tournament.T_LOCKED)
			{
				count++;
			}
		}
		if (season == 2)
		{
			return count;
		}
		if (season == 3)
		{
			count = 0;
		}
		for (int k = 0; k < Data.TourUSAArr.Count; k++)
		{
			if (Data.TourUSAArr[k].Status != Tournament.T_LOCKED)
			{
				count++;
			}
		}
		if (season == 3)
		{
			return count;
		}
		return count;
	}

	public int GetUnlockTournametsRanking()
	{
		int wonCount = 0;
		for (int i = 0; i < Data.TourArr.Count; i++)
		{
			// Status 1 is set by Tournament.WonMatch once a tournament is completed.
			if (Data.TourArr[i].Status == 1)
			{
				wonCount++;
			}
		}
		for (int j = 0; j < Data.TourWeatherArr.Count; j++)
		{
			if (Data.TourWeatherArr[j].Status == 1)
			{
				wonCount++;
			}
		}
		for (int k = 0; k < Data.TourUSAArr.Count; k++)
		{
			if (Data.TourUSAArr[k].Status == 1)
			{
				wonCount++;
			}
		}
		return wonCount;
	}

	private IEnumerator loadConfig()
	{
		WWW www = new WWW("https://games.example/tennis/init.xml");
		yield return www;
		// The downloaded text is stored before Data.Init runs, once the request has completed.
		WWWData = www.text;
		Data.Init();
		www.Dispose();
		www = null;
	}
}
