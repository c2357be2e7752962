using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MachineData : ScriptableObject
{
	public string Shots;

	public Vector2 RangeA;

	public Vector2 RangeB;

	public float Scale;

	public Vector2 BallSpeed;

	public void ChangeShots()
	{
		// The shots are reshuffled into random order with the same values and count. An empty or
		// non-numeric item makes Convert.ToInt32 throw.
		string[] array = Shots.Split(',');
		List<int> list = new List<int>();
		for (int i = 0; i < array.Length; i++)
		{
			list.Add(Convert.ToInt32(array[i]));
		}
		Shots = string.Empty;
		for (int j = 0; j < array.Length; j++)
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			int num = list[index];
			list.RemoveAt(index);
			Shots += num.ToString();
			if (j < array.Length - 1)
			{
				Shots += ",";
			}
		}
	}
}
