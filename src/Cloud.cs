using UnityEngine;

public class Cloud : MonoBehaviourSingleton<Cloud>
{
	public enum CLOUD_KEY
	{
		C_UPSIGHT,
		C_CHARACTER,
		C_CHALLENGE,
		C_TOURNAMENT
	}

	private bool started;

	public void StartManually()
	{
		if (started)
		{
			return;
		}
		started = true;
		Debug.Log("Cloud: started");
	}

	// Nothing is written before StartManually or while the player is not signed in.
	public void WriteData(CLOUD_KEY key)
	{
		if (!started || !GooglePlayConnection.CheckState())
		{
			return;
		}
		Debug.Log("Cloud: write " + key);
	}

	public void ResetCloud()
	{
		Debug.Log("Cloud: reset");
	}
}
