using UnityEngine;

/// <summary>
/// One ball on its way to Player. Update counts TTIntersect down and returns 0 while waiting, 1 when the
/// entry is finished (again on every later call), -1 when the lower player missed.
/// </summary>
public class FourData
{
	public float TTIntersect;
	public Player Player;
	public Timer Timer;
	public BallLogic Ball;
	public bool DelayUse;

	private bool done;

	public int Update(GameLogic logic)
	{
		if (done)
			return 1;
		MindBeh mind = MonoBehaviourSingleton<MindBeh>.Instance;
		bool multi = logic.Type == GameLogic.GAME_TYPE.G_MULTI;
		// The upper player already struck this ball (the multiplayer ghost can strike about at TT).
		if (Player.IsUp && Ball.BallFromPlayer == Player)
		{
			done = true;
			return 1;
		}
		TTIntersect -= Time.deltaTime;
		if (TTIntersect > 0f)
			return 0;
		if (Player.IsUp)
		{
			done = true;
			if (multi)
				return 1;
			if (logic.Type == GameLogic.GAME_TYPE.G_PVP && mind.IsScoreAchieved())
				mind.EndGameWon();
			else
				Player.PrepareToStrike(Ball.IsNormal, Ball.StrikeType);
			return 1;
		}
		if (!Player.InputStrike)
		{
			Timer.SetFailTxt();
			return -1;
		}
		done = true;
		if (multi)
			mind.CollectStrikeData(Player);
		Player.InputStrike = false;
		Player.PrepareToStrike(Ball.IsNormal, Ball.StrikeType);
		return 1;
	}

	public void Recycling(bool isMachine)
	{
		Ball = null;
		Player = null;
		Timer = null;
	}
}
