/*
 * A tracker that starts once and logs purchases by product id.
 */
using UnityEngine;

public class MATracker : MonoBehaviourSingleton<MATracker>
{
	private bool started;

	public void StartManually()
	{
		if (started)
		{
			return;
		}
		started = true;
		Debug.Log("MATracker: started");
	}

	public void LogEventIAP(UM_InAppProduct product)
	{
		Debug.Log("MATracker: purchase " + product.id);
	}
}
