/*
 * Builds a 30-point ball path from two BezierCurve objects: 15 samples of an incoming curve from
 * the ball to a landing point on the ground, then 15 samples of an outgoing bounce curve mirrored
 * from it. The strike type sets the inner control heights and how far the landing point is pulled
 * back from ballEndCourt. CurneIn and CurneOut are shared, and their points are overwritten on
 * each call.
 */
using UnityEngine;

public class BezierBall : MonoBehaviourSingleton<BezierBall> {

	public BezierCurve CurneIn;
	public BezierCurve CurneOut;

	public Vector3[] InitPathBasic(Vector3 ballPos,Vector3 ballEndCourt,Player.STRIKE_TYPE type) {
		return initPath(ballPos, ballEndCourt, type, true,0,0,0);
	}

	/// <summary>
	/// randA, randB and randomEndDist are used only for FLAT; other types still draw random values.
	/// </summary>
	public Vector3[] InitPathMachine(Vector3 ballPos,Vector3 ballEndCourt,Player.STRIKE_TYPE type,float randomEndDist,float randA,float randB) {
		return initPath(ballPos, ballEndCourt, type, false,randomEndDist,randA,randB);
	}

	Vector3[] initPath(Vector3 ballPos,Vector3 ballEndCourt,
	                   Player.STRIKE_TYPE type,bool randomEnd,float randomEndDist,float randA,float randB) {
		float distance = (ballPos - ballEndCourt).magnitude;
		Vector3 dir = (ballEndCourt - ballPos).normalized;
		// dir now spans the whole straight line, so 0.33 and 0.66 place the inner points about a
		// third and two thirds of the way along.
		dir *= distance;

		CurneIn.points[0] = ballPos;
		CurneIn.points[1] = ballPos + dir * 0.33f;
		CurneIn.points[2] = ballPos + dir * 0.66f;

		if(type == Player.STRIKE_TYPE.FLAT) {

			if(randomEnd)
				CurneIn.points[1].y = Random.Range(1.6f,1.8f);
			else
				CurneIn.points[1].y = randA;

			if(randomEnd)
				CurneIn.points[2].y = Random.Range(1.55f,1.75f);
			else
				CurneIn.points[2].y = randB;

			if(randomEnd)
				CurneIn.points[3] = ballEndCourt - dir.normalized * Random.Range(1f,3f);
			else
				CurneIn.points[3] = ballEndCourt - dir.normalized * randomEndDist;
		}

		if(type == Player.STRIKE_TYPE.LOB) {
			CurneIn.points[1].y = Random.Range(2.5f,3.8f);
			CurneIn.points[2].y = Random.Range(2.85f,3.65f);
			CurneIn.points[3] = ballEndCourt - dir.normalized * Random.Range(0.5f,3);
		}

		if(type == Player.STRIKE_TYPE.SERVE) {
			CurneIn.points[1].y = 0.88f;
			CurneIn.points[2].y = 0.28f;
			CurneIn.points[3] = ballEndCourt - dir.normalized * Random.Range(3.625f,4.2f);
		}

		if(type == Player.STRIKE_TYPE.SERVE_DOWN) {
			CurneIn.points[1].y = 0.88f;
			CurneIn.points[2].y = 0.28f;
			CurneIn.points[3] = ballEndCourt - dir.normalized * Random.Range(3.625f,4.2f);
		}

		if(type == Player.STRIKE_TYPE.LOB_SMASH) {
			CurneIn.points[1] = ballPos + dir * 0.2f;
			CurneIn.points[2] = ballPos + dir * 0.5f;
			CurneIn.points[3] = ballEndCourt - dir.normalized * Random.Range(3.8f,4.4f);

			CurneIn.points[1].y = 5.88f;
			CurneIn.points[2].y = 6.28f;
		}

		if(type == Player.STRIKE_TYPE.SMASH) {
			CurneIn.points[1].y = 0.88f;
			CurneIn.points[2].y = 0.28f;
			CurneIn.points[3] = ballEndCourt - dir.normalized * Random.Range(0.4f,1.8f);
		}

		// The landing point is put on the ground whatever the type set.
		CurneIn.points[3].y = 0;

		float c = (0 - 0)/2;

		// Each outgoing point k is the landing point plus (landing minus incoming point 3 - k),
		// with y taken absolute because c is 0. A ball struck at height 1 ends the bounce at
		// height 1.
		CurneOut.points[0] = CurneIn.points[3];
		CurneOut.points[1] = CurneOut.points[0] + (CurneIn.points[3]-CurneIn.points[2]);
		CurneOut.points[1].y = Mathf.Abs(CurneOut.points[1].y - c);
		CurneOut.points[2] = CurneOut.points[0] + (CurneIn.points[3]-CurneIn.points[1]);
		CurneOut.points[2].y = Mathf.Abs(CurneOut.points[2].y - c);
		CurneOut.points[3] = CurneOut.points[0] + (CurneIn.points[3]-CurneIn.points[0]);
		CurneOut.points[3].y = Mathf.Abs(CurneOut.points[3].y - c);

		Vector3[] tabPoints = new Vector3[30];

		int numberPoints = 15;
		float t = 0;
		float lengthPart = 1f/numberPoints;
		// t starts at 1/15, so neither curve is sampled at t = 0.
		for(int i = 0; i < numberPoints; i ++) {
			t += lengthPart;
			tabPoints[i] = CurneIn.GetPoint(t);
		}

		t = 0;
		for(int i = numberPoints; i < tabPoints.Length; i ++) {
			t += lengthPart;
			tabPoints[i] = CurneOut.GetPoint(t);
		}
		return tabPoints;
	}
}
