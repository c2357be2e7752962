/*
 * A loading-dots label that animates once UpdateLoadingDots is called.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	public UILabel TxtDots;

	private bool animate;
	private float time;

	public void UpdateLoadingDots()
	{
		animate = true;
		time = 0f;
	}

	void Update()
	{
		if (!animate || TxtDots == null)
			return;
		time += Time.unscaledDeltaTime;
		// Cycles one to three dots, three steps per unscaled second, so 0.5 s shows "..".
		TxtDots.text = new string('.', 1 + (int)(time * 3f) % 3);
	}
}
