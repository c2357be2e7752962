/*
 * Tracks the game-services player: the display name, the best submitted score, and a friends list
 * that holds only the signed-in player. SubmitScore raises the best, sends the score when
 * connected, and then rebuilds the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GCManager : MonoBehaviourSingleton<GCManager>
{
	public List<GooglePlayerTemplate> FriendScore = new List<GooglePlayerTemplate>();

	public int MyFlagId;

	private long best;

	public string MyName
	{
		get
		{
			string name = GooglePlayConnection.CheckState() ? SA_Singleton<GooglePlayManager>.Instance.player.name : PersistenceData.Instance.SaveData.Name;
			// Uses the connected player's name, or the saved name otherwise. Null becomes empty
			// and semicolons are removed.
			return (name ?? string.Empty).Replace(";", string.Empty);
		}
	}

	public void StartGC()
	{
		// Connects only after the terms are accepted and only when not already connected.
		if (PersistenceData.Instance.SaveData.Terms && !GooglePlayConnection.CheckState())
		{
			Debug.Log("GCManager: connecting");
			SA_Singleton<GooglePlayConnection>.Instance.Connect();
		}
	}

	public void SubmitScore(int score)
	{
		// best keeps the maximum, so 120 followed by 90 leaves 120, yet 90 is still the value
		// submitted.
		if (score > best)
		{
			best = score;
		}
		if (GooglePlayConnection.CheckState())
		{
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(Declaration.GC_LEADERBOARD_ID, score);
		}
		// The list is rebuilt after best changes, so its entry carries the new best.
		ResetLogic();
	}

	// The friends list is the signed-in player's own entry only.
	public void ResetLogic()
	{
		FriendScore.Clear();
		if (GooglePlayConnection.CheckState())
		{
			GooglePlayerTemplate me = SA_Singleton<GooglePlayManager>.Instance.player;
			GooglePlayerTemplate entry = new GooglePlayerTemplate();
			entry.playerId = me.playerId;
			entry.name = me.name;
			entry.Score = best;
			FriendScore.Add(entry);
		}
	}
}
