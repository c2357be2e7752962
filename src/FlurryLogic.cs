/*
 * An analytics logger that writes every event as one Debug.Log line, made of a fixed tag, the
 * event name and its arguments separated by spaces.
 */
using UnityEngine;

public class FlurryLogic : MonoBehaviourSingleton<FlurryLogic>
{
	/// <summary>
	/// Guards Init so that repeated calls log "Init" only once per instance.
	/// </summary>
	private bool inited;

	public void Init()
	{
		if (inited)
		{
			return;
		}
		inited = true;
		Log("Init");
	}

	private void Log(string text)
	{
		Debug.Log("Flurry: " + text);
	}

	public void LogWatchInterstitial(string surfacePoint)
	{
		Log("WatchInterstitial " + surfacePoint);
	}

	public void LogIAP(string productId)
	{
		Log("IAP " + productId);
	}

	public void LogRateUs()
	{
		Log("RateUs");
	}

	public void LogRateAppView(string choice)
	{
		Log("RateAppView " + choice);
	}

	public void LogTournamentMatch(int count)
	{
		Log("TournamentMatch " + count);
	}

	public void LogPlayTournament(int season, string tourName, int opponent)
	{
		// The season gets an "S" prefix, so (2, "Cup", 3) logs "PlayTournament S2 Cup 3".
		Log("PlayTournament S" + season + " " + tourName + " " + opponent);
	}

	public void LogPlayTournamentFirst(int season, string tourName)
	{
		Log("PlayTournamentFirst S" + season + " " + tourName);
	}

	public void LogRankedMatch(int count)
	{
		Log("RankedMatch " + count);
	}

	public void LogMultiTurnament(int count)
	{
		Log("MultiTournament " + count);
	}

	public void LogMultiFriendly(int count)
	{
		Log("MultiFriendly " + count);
	}

	public void LogTournamentInfo(int season, string tourName, int match, int won)
	{
		// For example, (1, "Cup", 4, 3) logs "TournamentInfo S1 Cup match 4 won 3".
		Log("TournamentInfo S" + season + " " + tourName + " match " + match + " won " + won);
	}

	public void LogChallengePass(string challenge, int attempts)
	{
		Log("ChallengePass " + challenge + " attempts " + attempts);
	}

	public void LogTournamentInfoMulti(int match, int won)
	{
		Log("TournamentInfoMulti match " + match + " won " + won);
	}
}
