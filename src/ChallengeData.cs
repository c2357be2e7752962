using System;
using System.Runtime.Serialization;

[Serializable]
public class ChallengeData
{
	public int Attempts;

	// Attempts paid for by a rewarded ad, beside the free one; optional, so older saves still load.
	[OptionalField]
	public int ExtraPlays;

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
			ExtraPlays = 0;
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
