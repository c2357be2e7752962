/*
 * Records scheduled local notifications by key and only logs them.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalPushNotify : MonoBehaviourSingleton<LocalPushNotify>
{
	private const string FBOpen = "fb_open";

	private const string Challenge = "challenge";

	private List<string> scheduled = new List<string>();

	public void Init()
	{
		Debug.Log("LocalPushNotify: init");
	}

	public void SchedulDays()
	{
		// The friends notice is added once; later calls do nothing.
		if (scheduled.Contains(FBOpen))
		{
			return;
		}
		scheduled.Add(FBOpen);
		Debug.Log("LocalPushNotify: scheduled weekly friends open");
	}

	public void CancelAllChallengeBall()
	{
		if (scheduled.Remove(Challenge))
		{
			Debug.Log("LocalPushNotify: challenge cancelled");
		}
	}

	public void SchedulChallengeTour(int secondsFromNow)
	{
		// Removing before adding keeps a single challenge entry, so a new schedule replaces the
		// old one.
		scheduled.Remove(Challenge);
		scheduled.Add(Challenge);
		Debug.Log("LocalPushNotify: challenge in " + secondsFromNow + " s");
	}
}
