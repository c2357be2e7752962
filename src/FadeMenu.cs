using System;
using UnityEngine;

/// <summary>
/// Full-screen fade. Runs on unscaled time because ads set timeScale to 0. Speed 10 takes about 0.1 s.
/// </summary>
public class FadeMenu : MonoBehaviour
{
	public float Alpha;
	public Color FadeColor = Color.black;

	private float target;
	private float speed;
	private Action onDone;
	private bool running;

	public void FadeOut(Action onDone, Color color, float speed)
	{
		start(onDone, color, speed, 1f);
	}

	public void FadeIn(Action onDone, Color color, float speed)
	{
		start(onDone, color, speed, 0f);
	}

	private void start(Action done, Color color, float spd, float to)
	{
		onDone = done;
		FadeColor = color;
		speed = spd;
		target = to;
		running = true;
	}

	void Update()
	{
		if (!running)
			return;
		float step = speed * Time.unscaledDeltaTime;
		Alpha = Alpha <= target ? Alpha + step : Alpha - step;
		if (Alpha >= 1f || Alpha <= 0f)
		{
			Alpha = target;
			running = false;
			Action done = onDone;
			onDone = null;
			if (done != null)
				done();
		}
	}
}
