using UnityEngine;

/// <summary>
/// USA court extras (ids 300..311); Extra is the shown set, -1 for none.
/// </summary>
public class FieldManager : MonoBehaviour
{
	[HideInInspector]
	public int Extra = -1;

	public void StartMatch(int id)
	{
		Clean();
		if (WeatherManager.IsUSA(id))
			Extra = id - 300;
	}

	public void Clean()
	{
		Extra = -1;
	}
}
