/*
 * Unity asset of one machine opponent's settings; ChangeShots rewrites the comma-separated
 * integers in Shots in a random order.
 */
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
		string[] parts = Shots.Split(',');
		List<int> values = new List<int>();
		for (int i = 0; i < parts.Length; i++)
		{
			// A non-numeric entry throws here, before Shots is cleared, so Shots stays as it was.
			values.Add(Convert.ToInt32(parts[i]));
		}
		Shots = string.Empty;
		for (int j = 0; j < parts.Length; j++)
		{
			// Drawing and then removing a random remaining value gives a permutation, so "3,1,2"
			// may become "2,3,1".
			int index = UnityEngine.Random.Range(0, values.Count);
			int value = values[index];
			values.RemoveAt(index);
			Shots += value.ToString();
			if (j < parts.Length - 1)
			{
				Shots += ",";
			}
		}
	}
}
