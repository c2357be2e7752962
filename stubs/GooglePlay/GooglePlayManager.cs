// Stand-in for Google Play games services (GooglePlayManager): achievements and scores are recorded and printed; no friends.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayerTemplate {
	public string playerId, name;
	public long Score;
}

public class GooglePlayResult {
	public string Message = "";
	public bool IsSucceeded;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	public static Action<GooglePlayResult> ActionFriendsListLoaded;
	public static List<string> Achievements = new List<string>();
	static GooglePlayManager() { StandIn.ClearOnReset(typeof(GooglePlayManager), () => Achievements.Clear()); }

	public GooglePlayerTemplate player;
	public List<string> friendsList = new List<string>();

	public void UnlockAchievementById(string id) { Achievements.Add(id); Console.WriteLine("achievement unlocked: " + id); }
	public void SubmitScoreById(string leaderboardId, long score) { Console.WriteLine("score submitted: " + leaderboardId + " " + score); }
	public void ShowLeaderBoardById(string id) { Console.WriteLine("leaderboard shown: " + id); }
	public void ShowAchievementsUI() { Console.WriteLine("achievements shown"); }
	/// <summary>
	/// Always reports success with an empty friends list, where the real call loads the player's
	/// Google Play friends.
	/// </summary>
	public void LoadFriends() {
		Engine.Later(1, () => { if (ActionFriendsListLoaded != null) ActionFriendsListLoaded(new GooglePlayResult { IsSucceeded = true, Message = "0 friends" }); });
	}
}
