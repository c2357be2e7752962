/*
 * Updates two labels during a match, and Init chooses which one is visible from the game type.
 */
using UnityEngine;

/// <summary>
/// Match HUD: a progress bar (PVP, machine) or a score counter (endless, multiplayer).
/// </summary>
public class Hud : MonoBehaviour
{
	public MenuPause Pause;
	public UILabel TxtBar;
	public UILabel TxtScore;

	public void Init(GameLogic.GAME_TYPE type)
	{
		bool bar = type == GameLogic.GAME_TYPE.G_PVP || type == GameLogic.GAME_TYPE.G_MACHINE;
		TxtBar.gameObject.SetActive(bar);
		TxtScore.gameObject.SetActive(!bar);
	}

	public void RefreshBar(float fraction, bool perfect)
	{
		if (float.IsNaN(fraction))
			fraction = 0f;
		// Rounds to the nearest percent, so 0.666 shows "67%". NaN shows "0%".
		TxtBar.text = (int)(fraction * 100f + 0.5f) + "%";
	}

	public void RefreshScore(int score, bool perfect)
	{
		TxtScore.text = score.ToString();
	}

	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	public void ShowPvpHudTutorial()
	{
		TxtBar.gameObject.SetActive(true);
	}
}
