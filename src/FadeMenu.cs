/*
 * Moves an alpha toward 1 (FadeOut) or 0 (FadeIn) each frame and calls the given action once when
 * it gets there.
 */
using System;
using UnityEngine;

/// <summary>
/// Full-screen fade. Runs on unscaled time because ads set timeScale to 0. Speed 10 takes about 0.1 s.
/// </summary>
public class FadeMenu : MonoBehaviour
{
	private float alpha;
	private float target;
	private float speed;
	private Action onDone;
	private bool running;

	public void FadeOut(Action onDone, Color color, float speed)
	{
		start(onDone, speed, 1f);
	}

	public void FadeIn(Action onDone, Color color, float speed)
	{
		start(onDone, speed, 0f);
	}

	private void start(Action done, float spd, float to)
	{
		onDone = done;
		speed = spd;
		target = to;
		running = true;
	}

	void Update()
	{
		if (!running)
			return;
		float step = speed * Time.unscaledDeltaTime;
		// Speed 10 at 0.016 s a frame steps 0.16 per frame.
		alpha = alpha <= target ? alpha + step : alpha - step;
		if (alpha >= 1f || alpha <= 0f)
		{
			alpha = target;
			running = false;
			// The callback is cleared before it runs, so it can start the next fade without losing
			// that fade's callback.
			Action done = onDone;
			onDone = null;
			if (done != null)
				done();
		}
	}
}
