/*
 * Pairs the local player's score with the opponent's, both set together.
 */
using UnityEngine;


public class ScoreRecord {

	public int Me;
	public int Opponent;

	public ScoreRecord(int m, int o) {
		Me = m;
		Opponent = o;
	}
}
