/*
 * Holds a single strike counter, StrikeCnt, which starts at zero.
 */
using UnityEngine;

public class GhostData {

	public int StrikeCnt;
	public GhostData() {

	}
}
