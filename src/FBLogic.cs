/*
 * Keeps the Facebook user's state: friends, id, name and best score. Login raises OnFBLogin only
 * when the SDK already reports a login, and the other calls only log.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FBLogic : MonoBehaviourSingleton<FBLogic>
{
	public class Friend
	{
		public string Id;

		public string Name;

		public long Score;
	}

	public bool PublishActions;

	public List<Friend> FriendsArry = new List<Friend>();

	public string UserId = string.Empty;

	public string UserName = string.Empty;

	public long UserScore;

	public event Action OnFBLogin;

	public void Init()
	{
		Debug.Log("FBLogic: init");
	}

	public void Login()
	{
		if (!FB.IsLoggedIn)
		{
			Debug.Log("FBLogic: login cancelled");
		}
		else if (OnFBLogin != null)
		{
			OnFBLogin();
		}
	}

	public void LoginScorePermission()
	{
		Debug.Log("FBLogic: publish permission cancelled");
	}

	public void SetScore(int score)
	{
		// Keeps the highest score seen; a lower or equal score leaves it unchanged.
		if (score > UserScore)
		{
			UserScore = score;
		}
	}

	public void CheckWinFBOpen()
	{
		// Logs only with a login and at least Declaration.FB_MIN_FRIENDS_TO_CHALLENGE friends.
		if (!FB.IsLoggedIn || FriendsArry.Count < Declaration.FB_MIN_FRIENDS_TO_CHALLENGE)
		{
			return;
		}
		Debug.Log("FBLogic: friends open checked");
	}

	public void ResetLogic()
	{
		FriendsArry.Clear();
	}
}
