using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ball machine for challenge matches. Each Shots value is a row size; the balls of a row are fired
/// BALL_SPACING apart with PlayerUp as striker. The next row starts after the last ball of a row is
/// returned, and the match is won shortly after the final ball is returned.
/// </summary>
public class PlayerMachine : MonoBehaviour
{
	private const float BALL_SPACING = 0.6f;
	private const float ROW_DELAY = 1f;
	private const float WON_DELAY = 1f;

	public Transform Muzzle;

	private MachineData data;
	private List<int> rows = new List<int>();
	private int rowIndex;
	private int toFire;
	private float rowSpeed, rowEndDist, rowA, rowB;
	private Queue<BallLogic> strikeBalls = new Queue<BallLogic>();

	public void PrepareToMatch(MachineData machineData)
	{
		Clear();
		gameObject.SetActive(true);
		data = machineData;
		rows.Clear();
		foreach (string shot in data.Shots.Split(','))
			rows.Add(Convert.ToInt32(shot));
		rowIndex = 0;
	}

	public int GetAllBallAmount()
	{
		int sum = 0;
		foreach (int n in rows)
			sum += n;
		return sum;
	}

	public void Sleep()
	{
		Clear();
		gameObject.SetActive(false);
	}

	public void PrepareToStrike()
	{
		rowIndex = 0;
		fireRow();
	}

	private void fireRow()
	{
		if (!MonoBehaviourSingleton<MindBeh>.Instance.IsPlaying() || rowIndex >= rows.Count)
			return;
		toFire = rows[rowIndex++];
		// A row shares speed and path shape, so its balls keep their spacing on the way.
		rowSpeed = UnityEngine.Random.Range(data.BallSpeed.x, data.BallSpeed.y);
		rowEndDist = UnityEngine.Random.Range(1f, 3f);
		rowA = UnityEngine.Random.Range(data.RangeA.x, data.RangeA.y);
		rowB = UnityEngine.Random.Range(data.RangeB.x, data.RangeB.y);
		fireBall();
	}

	private void fireBall()
	{
		MindBeh mind = MonoBehaviourSingleton<MindBeh>.Instance;
		if (!mind.IsPlaying() || toFire <= 0)
			return;
		toFire--;
		Vector3 from = Muzzle != null ? Muzzle.position : transform.position;
		BallLogic ball = mind.PoolBall.GetObject().GetComponent<BallLogic>();
		ball.gameObject.SetActive(true);
		ball.Prepare(from, 0);
		ball.LastInRow = toFire == 0;
		Vector3 dest = new Vector3(UnityEngine.Random.Range(mind.FieldLeftDown.position.x, mind.FieldRightUp.position.x), 0f, mind.FieldLeftDown.position.z);
		Vector3[] path = BezierBall.Instance.InitPathMachine(from, dest, Player.STRIKE_TYPE.FLAT, rowEndDist, rowA, rowB);
		ball.Strike((dest - from).normalized, rowSpeed, mind.PlayerUp, path, Player.STRIKE_TYPE.FLAT);

		// The same as MindBeh.confirmOpponent for the lower player.
		Player down = mind.PlayerDown;
		float dist = 0f;
		down.intersectPoint = ball.GetIntersectPoint(false, Declaration.STRIKE_MACHINE_SERVE_POINT_Y, ref dist);
		down.intersectPoint.y = 0;
		float tt = dist / rowSpeed - Player.LEAD;
		if (down.intersectPoint.x > down.transform.position.x)
		{
			down.strikeDir = -1;
			down.intersectPoint.x -= 1f;
		}
		else
		{
			down.strikeDir = 1;
			down.intersectPoint.x += 1f;
		}
		FourData four = new FourData();
		four.TTIntersect = tt;
		four.Player = down;
		four.Ball = ball;
		four.DelayUse = false;
		four.Timer = mind.PoolTimer.GetObject().GetComponent<Timer>();
		four.Timer.Init(down.intersectPoint.z, tt, false, data.Scale, true);
		mind.AddFourDataFromMachine(ref four);

		if (toFire > 0)
			Invoke("fireBall", BALL_SPACING);
	}

	public void AddStrikeBall(BallLogic ball)
	{
		strikeBalls.Enqueue(ball);
	}

	public BallLogic GetNextBall()
	{
		BallLogic ball = strikeBalls.Dequeue();
		if (rowIndex >= rows.Count && toFire <= 0 && strikeBalls.Count == 0 && MonoBehaviourSingleton<MindBeh>.Instance.MachineBallCnt <= 0)
			Invoke("won", WON_DELAY);
		else if (ball.LastInRow)
			Invoke("fireRow", ROW_DELAY);
		return ball;
	}

	private void won()
	{
		MindBeh mind = MonoBehaviourSingleton<MindBeh>.Instance;
		if (mind.IsPlaying())
			mind.EndGameWon();
	}

	public void StopLogic()
	{
		toFire = 0;
		CancelInvoke("fireBall");
		CancelInvoke("fireRow");
	}

	public void Clear()
	{
		StopLogic();
		CancelInvoke();
		strikeBalls.Clear();
	}
}
