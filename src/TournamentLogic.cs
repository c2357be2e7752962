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

	/// <summary>
	/// The endless and multi opponent tuning is reset on every launch, overriding the asset values.
	/// </summary>
	private void Awake()
	{
		PlayerEndless.Score = 0f;
		PlayerEndless.BallSpeed = new Vector2(11f, 12f);
		PlayerEndless.RectScale = 1.8f;
		PlayerMulti.Score = 0f;
		PlayerMulti.BallSpeed = new Vector2(7f, 8f);
		PlayerMulti.RectScale = 2.5f;
		// Local data is initialised only when Data is still unset. With LoadWWW, Prepare runs now
		// and Data.Init runs only after the download finishes.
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
			// Weather ids start at 200 and USA ids at 300, so subtracting gives the list index.
			// Only a next tournament that exists and is still locked gets opened.
			int num = tourCurr.Id - 200;
			if (Data.TourWeatherArr.Count - 1 > num && Data.TourWeatherArr[num + 1].Status == -1)
			{
				Data.TourWeatherArr[num + 1].Status = 0;
			}
		}
		else if (WeatherManager.IsUSA(tourCurr.Id))
		{
			int num2 = tourCurr.Id - 300;
			if (Data.TourUSAArr.Count - 1 > num2 && Data.TourUSAArr[num2 + 1].Status == -1)
			{
				Data.TourUSAArr[num2 + 1].Status = 0;
			}
		}
		else if (Data.TourArr.Count - 1 > tourCurr.Id && Data.TourArr[tourCurr.Id + 1].Status == -1)
		{
			Data.TourArr[tourCurr.Id + 1].Status = 0;
		}
	}

	public bool GetUnlockTournametsToChallange()
	{
		int num = 0;
		for (int i = 0; i < Data.TourArr.Count; i++)
		{
			if (Data.TourArr[i].Status != -1)
			{
				num++;
			}
		}
		// Returns true when any single list reaches the limit; the counts are not summed.
		if (num >= Declaration.CHALLENGE_TOUR_LIMIT)
		{
			return true;
		}
		int num2 = 0;
		for (int j = 0; j < Data.TourWeatherArr.Count; j++)
		{
			if (Data.TourWeatherArr[j].Status != -1)
			{
				num2++;
			}
		}
		if (num2 >= Declaration.CHALLENGE_TOUR_LIMIT)
		{
			return true;
		}
		int num3 = 0;
		for (int k = 0; k < Data.TourUSAArr.Count; k++)
		{
			if (Data.TourUSAArr[k].Status != -1)
			{
				num3++;
			}
		}
		if (num3 >= Declaration.CHALLENGE_TOUR_LIMIT)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Season 1 counts the main list, 2 only weather and 3 only USA. Any other value sums all three
	/// lists.
	/// </summary>
	public int GetUnlockTournamets(int season)
	{
		int num = 0;
		for (int i = 0; i < Data.TourArr.Count; i++)
		{
			if (Data.TourArr[i].Status != -1)
			{
				num++;
			}
		}
		if (season == 1)
		{
			return num;
		}
		if (season == 2)
		{
			num = 0;
		}
		for (int j = 0; j < Data.TourWeatherArr.Count; j++)
		{
			if (Data.TourWeatherArr[j].Status != -1)
			{
				num++;
			}
		}
		if (season == 2)
		{
			return num;
		}
		if (season == 3)
		{
			num = 0;
		}
		for (int k = 0; k < Data.TourUSAArr.Count; k++)
		{
			if (Data.TourUSAArr[k].Status != -1)
			{
				num++;
			}
		}
		if (season == 3)
		{
			return num;
		}
		return num;
	}

	/// <summary>
	/// Counts won tournaments (Status 1) across all three lists.
	/// </summary>
	public int GetUnlockTournametsRanking()
	{
		int num = 0;
		for (int i = 0; i < Data.TourArr.Count; i++)
		{
			if (Data.TourArr[i].Status == 1)
			{
				num++;
			}
		}
		for (int j = 0; j < Data.TourWeatherArr.Count; j++)
		{
			if (Data.TourWeatherArr[j].Status == 1)
			{
				num++;
			}
		}
		for (int k = 0; k < Data.TourUSAArr.Count; k++)
		{
			if (Data.TourUSAArr[k].Status == 1)
			{
				num++;
			}
		}
		return num;
	}

	private IEnumerator loadConfig()
	{
		WWW www = new WWW("https://games.example/tennis/init.xml");
		yield return www;
		WWWData = www.text;
		// This runs after Awake has already called Prepare on the same Data.
		Data.Init();
		www.Dispose();
		www = null;
	}
}
