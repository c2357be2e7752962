/*
 * Static helpers sort a tournament Id into its season and weather. The instance only keeps the
 * weather of the running match, set in StartMatch and reset to NONE in EndMatch.
 */
using UnityEngine;

/// <summary>
/// Weather season ids are 200..299 (fog, rain, storm repeating from 200), USA ids 300..399 (303 rains).
/// </summary>
public class WeatherManager : MonoBehaviourSingleton<WeatherManager>
{
	public enum TYPE
	{
		NONE,
		FOG,
		RAIN,
		STORM
	}

	private const int USA_RAIN_ID = 303;

	private TYPE type = TYPE.NONE;

	public TYPE Type
	{
		get { return type; }
	}

	public static bool IsWeather(int id)
	{
		return id >= 200 && id < 300;
	}

	public static bool IsUSA(int id)
	{
		return id >= 300 && id < 400;
	}

	public static bool IsRain(int id)
	{
		return weatherOf(id) == TYPE.RAIN;
	}

	public static bool IsStorm(int id)
	{
		return weatherOf(id) == TYPE.STORM;
	}

	public static int GetSeasonNum(int id)
	{
		// Season numbers start at 1: 1 for other ids, 2 for weather, 3 for USA.
		if (IsWeather(id))
			return 2;
		if (IsUSA(id))
			return 3;
		return 1;
	}

	private static TYPE weatherOf(int id)
	{
		// The weather follows the offset from 200; e.g. 205 gives 5 % 3 + 1 = 3, which is STORM.
		if (IsWeather(id))
			return (TYPE)((id - 200) % 3 + 1);
		if (id == USA_RAIN_ID)
			return TYPE.RAIN;
		return TYPE.NONE;
	}

	public void StartMatch(Tournament t)
	{
		type = weatherOf(t.Id);
	}

	public void EndMatch()
	{
		type = TYPE.NONE;
	}
}
