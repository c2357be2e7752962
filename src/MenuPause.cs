using UnityEngine;

/// <summary>
/// Pause panel. IN_USE stays true through the frame it closes in, so the closing tap is not a strike.
/// </summary>
public class MenuPause : MonoBehaviour
{
	private static MenuPause last;
	private int closedFrame = -1;

	public static bool IN_USE
	{
		get { return last != null && (last.gameObject.activeSelf || Time.frameCount <= last.closedFrame); }
	}

	public void Show()
	{
		if (gameObject.activeSelf)
			return;
		last = this;
		gameObject.SetActive(true);
		Time.timeScale = 0f;
	}

	public void ClickResume()
	{
		close();
	}

	public void ClickQuit()
	{
		close();
		MindBeh mind = MonoBehaviourSingleton<MindBeh>.Instance;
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
