using UnityEngine;

/// <summary>
/// One row of the endless ranking. Id "-1" is the offline local player.
/// </summary>
public class PlayerEndless : MonoBehaviour
{
	public UILabel TxtRank;
	public UILabel TxtName;
	public UILabel TxtScore;

	public void Init(string id, int rank, string name, int score, bool isPlayer, bool isGooglePlay)
	{
		TxtRank.text = rank.ToString();
		TxtName.text = isPlayer ? "> " + name : name;
		TxtScore.text = score.ToString();
	}
}
