/*
 * Serializable opponent record of name, flag and face id, kept per multiplayer slot by
 * TournamentsData.
 */
using System;

[Serializable]
public class MultiOpponent
{
	public string Name = string.Empty;

	public int Flag;

	public int FaceId;
}
