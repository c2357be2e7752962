/*
 * Plain Unity data asset for a player: score, ball-speed range, rect scale, name and appearance
 * indices.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerData : ScriptableObject
{
	public float Score;

	public Vector2 BallSpeed;

	public float RectScale;

	public string Name;

	public int LookSkin;

	public int LookTShirt;

	public int LookShorts;
}
