/*
 * Holds the three 12-cup seasons, the endless and multiplayer tournaments, and the multiplayer
 * opponent slots. Init runs after construction and after deserialization and rewrites all fixed
 * settings each time, so from a saved file only fields it leaves alone, such as Status, survive.
 * Opponent slots follow the multiplayer ladder: SaveMultiOpponent stores copies by slot,
 * ResetByLoseMultiplayer clears from the current slot on, and ResetMultiOpponents clears them all.
 * Season membership is decided by Id ranges in WeatherManager.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class TournamentsData
{
	private static readonly string[][] Names = {
		new string[] { "Warsaw", "Tokyo", "Berlin", "Paris", "New York", "Moscow", "London", "Toronto", "Sydney", "Los Angeles", "Beijing", "Dubai" },
		new string[] { "Liverpool", "Newcastle", "Manchester", "York", "Glasgow", "Birmingham", "Oxford", "Cambridge", "Bristol", "Cardiff", "Edinburgh", "London" },
		new string[] { "Los Angeles", "Alaska", "Canyon", "San Francisco", "Farm", "Texas", "Carrier", "BBQ", "Chinatown", "Yellowstone", "Area 51", "New York" }
	};

	/// <summary>
	/// The first Id of each season, giving 0..11, 200..211 and 300..311; WeatherManager tells the
	/// seasons apart by these ranges.
	/// </summary>
	private static readonly int[] BaseIds = { 0, 200, 300 };

	/// <summary>
	/// Cup i gets prize BasePrizes + i; e.g. the third weather cup gets 37 + 2 = 39.
	/// </summary>
	private static readonly int[] BasePrizes = { 25, 37, 53 };

	public List<Tournament> TourArr = new List<Tournament>();

	public List<Tournament> TourWeatherArr = new List<Tournament>();

	public List<Tournament> TourUSAArr = new List<Tournament>();

	public Tournament T_Endless;

	public Tournament T_Multi;

	/// <summary>
	/// Not serialized, so after a load it stays null until set again.
	/// </summary>
	[NonSerialized]
	public Tournament LastTournament;

	public int SaveRemCnt;

	public List<MultiOpponent> MultiOpponents = new List<MultiOpponent>();

	public TournamentsData()
	{
		Init();
	}

	/// <summary>
	/// The serializer skips the constructor, so the tables must also be rebuilt here after a load.
	/// </summary>
	[OnDeserialized]
	private void Loaded(StreamingContext c)
	{
		Init();
	}

	// Builds the fixed table, keeping the progress of entries already saved (matched by Id).
	public void Init()
	{
		TourArr = Season(TourArr, 0);
		TourWeatherArr = Season(TourWeatherArr, 1);
		TourUSAArr = Season(TourUSAArr, 2);
		if (T_Endless == null)
		{
			T_Endless = new Tournament(1000, 0, "Endless", "TOUR_ENDLESS", 0, 0, 0, 0, 0, Tournament.T_TYPE.ENDLESS);
		}
		// Overwritten on every Init, so saved values of PlayerArr, SpdUp and SpdLimit never
		// survive a load.
		T_Endless.PlayerArr = new List<int> { 0 };
		T_Endless.SpdUp = 0.1f;
		T_Endless.SpdLimit = 20f;
		if (T_Multi == null)
		{
			T_Multi = new Tournament(5000, 0, "Multiplayer", "TOUR_MULTI", 0, 73, 0, 0, 0, Tournament.T_TYPE.MULTI);
		}
		T_Multi.PlayerArr = new List<int> { 0, 0, 0, 0, 0 };
		T_Multi.SpdUp = 0.15f;
		T_Multi.SpdLimit = 16f;
		if (MultiOpponents == null)
		{
			MultiOpponents = new List<MultiOpponent>();
		}
		// Pads with empty slots up to one per ladder match (5 in all); existing entries are kept.
		while (MultiOpponents.Count < T_Multi.PlayerArr.Count)
		{
			MultiOpponents.Add(null);
		}
	}

	private static List<Tournament> Season(List<Tournament> old, int season)
	{
		List<Tournament> tours = new List<Tournament>();
		for (int i = 0; i < Names[season].Length; i++)
		{
			int id = BaseIds[season] + i;
			// Progress is matched by Id. A saved entry whose Id is not in the table is dropped,
			// and a new entry starts locked, except Id 0, the first cup, which starts open.
			Tournament t = (old == null) ? null : old.Find(x => x.Id == id);
			if (t == null)
			{
				t = new Tournament();
				t.Id = id;
				t.Status = (id == 0) ? 0 : Tournament.T_LOCKED;
			}
			t.IdCup = i;
			t.Name = Names[season][i];
			// e.g. New York becomes TOUR_NEWYORK and Area 51 becomes TOUR_AREA51.
			t.NameID = "TOUR_" + t.Name.ToUpper().Replace(" ", "");
			t.IdPrize = BasePrizes[season] + i;
			t.Type = Tournament.T_TYPE.PVP;
			// Cups 0..10 use field and tribune 0..10; the twelfth cup (i = 11) wraps to 0.
			t.IdField = t.IdTribune = i % 11;
			t.IdBg = season;
			// 3 matches for the first four cups, 4 for the next four, 5 for the last; opponents rise with the cup.
			t.PlayerArr = new List<int>();
			// e.g. cup 5 of season 1 has 3 + 5 / 4 = 4 matches against opponents 9, 10, 11 and 12,
			// from 5 + 4 * 1 + p.
			for (int p = 0; p < 3 + i / 4; p++)
			{
				t.PlayerArr.Add(i + 4 * season + p);
			}
			tours.Add(t);
		}
		return tours;
	}

	public void Prepare()
	{
	}

	public int GetWonTournamentsCount()
	{
		// Counts cups with Status 1 across the three seasons; the endless and multiplayer
		// tournaments are not included.
		return TourArr.FindAll(t => t.Status == 1).Count + TourWeatherArr.FindAll(t => t.Status == 1).Count + TourUSAArr.FindAll(t => t.Status == 1).Count;
	}

	public void SaveMultiOpponent(ref MultiOpponent op, int slot)
	{
		// Grows the list as needed, so any non-negative slot is valid.
		while (MultiOpponents.Count <= slot)
		{
			MultiOpponents.Add(null);
		}
		// Stores a copy, so later changes to the caller's object do not reach the saved slot.
		MultiOpponent copy = new MultiOpponent();
		copy.Name = op.Name;
		copy.Flag = op.Flag;
		copy.FaceId = op.FaceId;
		MultiOpponents[slot] = copy;
	}

	public void ResetMultiOpponents()
	{
		for (int i = 0; i < MultiOpponents.Count; i++)
		{
			MultiOpponents[i] = null;
		}
	}

	public void ResetByLoseMultiplayer()
	{
		// Clears from the current ladder slot to the end, and a negative CurrPlayerNum clears them
		// all; e.g. CurrPlayerNum 2 keeps slots 0 and 1.
		for (int i = Math.Max(0, T_Multi.CurrPlayerNum); i < MultiOpponents.Count; i++)
		{
			MultiOpponents[i] = null;
		}
	}

	public static bool IsSeasonWeather(Tournament t)
	{
		return WeatherManager.IsWeather(t.Id);
	}

	public static bool IsSeasonUSA(Tournament t)
	{
		return WeatherManager.IsUSA(t.Id);
	}

	public static bool IsSeasonWeatherUSA(Tournament t)
	{
		// True only for Id 303, the one USA id that WeatherManager marks as rain.
		return WeatherManager.IsUSA(t.Id) && WeatherManager.IsRain(t.Id);
	}
}
