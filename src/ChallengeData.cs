using System;

[Serializable]
public class ChallengeData
{
	public int Attempts;

	private int id;

	private bool passed;

	private long nextTicks;

	// A passed challenge stays current until its cooldown ends, so the win is still logged under its own id.
	public int challengeId
	{
		get { Roll(); return id; }
	}

	private void Roll()
	{
		if (passed && DateTime.UtcNow.Ticks >= nextTicks)
		{
			passed = false;
			id++;
			Attempts = 0;
		}
	}

	public void ChangeAfterWin(float seconds)
	{
		if (MenuDebug.CHALLENGE_TIME)
		{
			seconds = 10f;
		}
		passed = true;
		nextTicks = DateTime.UtcNow.AddSeconds(seconds).Ticks;
	}

	public float GetTimeToNext()
	{
		Roll();
		return Math.Max(0f, (float)((nextTicks - DateTime.UtcNow.Ticks) / (double)TimeSpan.TicksPerSecond));
	}

	public void ForceQuickTime()
	{
		nextTicks = DateTime.UtcNow.Ticks;
	}
}
