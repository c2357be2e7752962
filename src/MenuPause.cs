using UnityEngine;

/// <summary>
/// Pause panel. IN_USE stays true through the frame it closes in and the next, so the closing tap is not a strike.
/// </summary>
public class MenuPause : MonoBehaviour
{
	private static MenuPause last;
	private int closedFrame = -1;
	private float timeScaleBefore = 1f;

	public static bool IN_USE
	{
		get { return last != null && (last.gameObject.activeSelf || Time.frameCount <= last.closedFrame + 1); }
	}

	// Show is the match's back listener, so back on the open panel resumes.
	public void Show()
	{
		if (gameObject.activeSelf)
		{
			ClickResume();
			return;
		}
		last = this;
		gameObject.SetActive(true);
		timeScaleBefore = Time.timeScale;
		Time.timeScale = 0f;
	}

	// Resume keeps a freeze that was on before the pause (the tutorial's); quit always runs time again.
	public void ClickResume()
	{
		close();
		Time.timeScale = timeScaleBefore;
	}

	public void ClickQuit()
	{
		close();
		MindBeh mind = MonoBehaviourSingleton<MindBeh>.Instance;
		// Quitting ends the tutorial too: its state, the pending bar hint and the hint on screen.
		mind.TutState = MindBeh.TUT_STATE.T_INVALID;
		mind.CancelInvoke("showBarInfo");
		MonoBehaviourSingleton<TutorialBeh>.Instance.gameObject.SetActive(false);
		if (mind.IsMultiplayerMode())
			MonoBehaviourSingleton<ServerMultiLogic>.Instance.ForceQuitMatch();
		else
			mind.EndGameLose();
	}

	private void close()
	{
		gameObject.SetActive(false);
		closedFrame = Time.frameCount;
		Time.timeScale = 1f;
	}
}
