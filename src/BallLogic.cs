/*
 * Moves a ball along a point path at constant speed and carries any overshoot past a point onto
 * the next segment. The first point reached at ground height drops a pooled mark and effect. At
 * the path's end the ball is trashed in machine mode, or blinks and calls a ghost strike in
 * multiplayer. While moving it scales the ball, trail and shadow by height. GetFuturePosition
 * repeats the stepping on separate fake fields. Init must run before Update, since it finds the
 * shadow and trail.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallLogic : MonoBehaviour {

	public Camera CamBall;

	[HideInInspector]
	public bool IsNormal = true;

	Vector3 fakePosition = Vector3.zero;
	Vector3 dir = Vector3.zero;
	Vector3 fakeDir = Vector3.zero;

	public Pool MarkPool;
	public Pool FxPool;
	bool addMark = false;
	[HideInInspector]
	public Player BallFromPlayer;
	[HideInInspector]
	public Player.STRIKE_TYPE StrikeType;
	public GameObject BallFire;
	public Transform BallChild;
	public TrailRenderer BallTrail;
	public Animator AnimBlink;

	Transform shadowTrans;
	Vector3[] path = null;
	float distanceToGo;
	float fakeDistanceToGo;

	int pathIndex;
	int fakePathIndex;
	float speed;
	bool move = false;

	[HideInInspector]
	public bool LastInRow = false;

	TrailRenderer trail;
	int trailCnt;

	public void Init () {
		LastInRow = false;
		shadowTrans = transform.FindChild("Shadow");
		trail = transform.FindChild("BallChild").GetComponent<TrailRenderer>();
		BallTrail.sortingLayerName = "SL_Player";
		BallTrail.sortingOrder = 9;
		AnimBlink.Stop();
	}
	/// <summary>
	/// The startDir argument is replaced by the direction from the current position to path[0], so the
	/// ball always starts toward the first point. tabPoints must not be empty.
	/// </summary>
	public void Strike(Vector3 startDir,float ballSpeed,Player player,Vector3[] tabPoints,Player.STRIKE_TYPE type) {
		path = tabPoints;
		addMark = false;
		move = true;
		dir = startDir;
		speed = ballSpeed;
		BallFromPlayer = player;
		StrikeType = type;
		pathIndex = 0;
		// pathIndex names the point being approached, and distanceToGo is what remains to reach
		// it.
		distanceToGo = (transform.position - path[pathIndex]).magnitude;
		dir = (path[pathIndex] - transform.position).normalized;
		AnimBlink.Stop();
		BallChild.GetComponent<SpriteRenderer>().color = Color.white;
	}
	public void UpdatePath (Vector3[] tabPoints) {
		path = tabPoints;
	}

	public void ChangePos(Vector3 pos) {
		transform.position = pos;
	}

	void Update () {
		// The early return also skips the height scaling and trail countdown below, so they only
		// run while moving.
		if(!move)
			return;
		if(pathIndex < path.Length) {
			Vector3 pos = transform.position;
			float step = speed * Time.deltaTime;

			pos += dir * step;
			distanceToGo -= step;

			// On reaching or passing the target, each changeDir call advances one point, so up to
			// three corners are consumed per frame.
			if(distanceToGo > 0){
				transform.position =pos;
			} else {
				changeDir();
				if(distanceToGo < 0)
					changeDir();
				if(distanceToGo < 0)
					changeDir();

				if(!move && MonoBehaviourSingleton<MindBeh>.Instance.IsMachineMode()) {
					Trash();
					gameObject.SetActive(false);
				} else if(!move && MonoBehaviourSingleton<MindBeh>.Instance.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI) {
					AnimBlink.Play(0,0);
					AnimBlink.enabled = false;
					AnimBlink.enabled = true;
					BallFire.SetActive(false);
					MonoBehaviourSingleton<ServerMultiLogic>.Instance.GhostStrike();
				}
			}
		}

		// Height 0 to 4 maps to 0 to 1, clamped by Lerp: at y 2 the ball scale's x and y are 1.8,
		// trail width 0.65 and trail time 0.275.
		float lerp = BallChild.position.y / 4f;
		Vector3 scale = BallChild.localScale;
		scale = Vector3.Lerp(new Vector3(0.6f,0.6f,0.6f),new Vector3(3,3),lerp);
		BallChild.localScale = scale;
		BallTrail.startWidth = Mathf.Lerp(0.05f,1.25f,lerp);
		BallTrail.time = Mathf.Lerp(0.1f,0.45f,lerp);

		shadowTrans.localScale = scale;
		Vector3 p = shadowTrans.position;
		p.y = 0;
		shadowTrans.position = p;

		// trailC 0 turns the trail back on at the first moving frame after Prepare.
		trailCnt--;
		if(trailCnt < 0 && !trail.enabled) {
			trail.enabled = true;
		}
	}
	void LateUpdate() {
		// Fog, or a ball with z below 0, puts the ball camera at depth -1; otherwise it uses depth
		// 2.
		if(MonoBehaviourSingleton<WeatherManager>.Instance.Type == WeatherManager.TYPE.FOG) {
			CamBall.depth = -1;
		} else {
			if(transform.position.z < 0) {
				CamBall.depth = -1;
			} else {
				CamBall.depth = 2;
			}
		}
	}

	/// <summary>
	/// Worked step: after overshooting, distanceToGo is -0.2; the ball snaps to the reached point
	/// and moves 0.2 along the next segment of length 1, and distanceToGo becomes 0.8.
	/// </summary>
	void changeDir() {
		pathIndex++;
		if(pathIndex >= path.Length) {
			move = false;
			return;
		}
		transform.position = path[pathIndex - 1];
		// Per strike, only the first reached point within 0.01 of ground height leaves a mark.
		if(!addMark) {
			if(-0.01f <= transform.position.y && transform.position.y <= 0.01f) {
				addMark = true;
				GameObject mark = MarkPool.GetItem();
				if(mark != null) {
					mark.transform.position = transform.position;
				}
				GameObject item = FxPool.GetItem();
				if(item != null) {
					Item fx = item.transform.GetComponent<Item>();
					fx.transform.position = transform.position;
					fx.LunchAnim();
				}
				MonoBehaviourSingleton<SndManager>.Instance.PlayBallShootCourt();
			}
		}

		float tmpDistance = (path[pathIndex - 1] - path[pathIndex]).magnitude;
		dir = (path[pathIndex] - transform.position).normalized;
		transform.position = transform.position + dir * Mathf.Abs(distanceToGo);
		distanceToGo = tmpDistance + distanceToGo;
	}

	/// <summary>
	/// Resets to a resting state, with the trail off until trailC + 1 moving frames have passed.
	/// </summary>
	public void Prepare(Vector3 pos,int trailC = 0) {
		ChangePos(pos);
		LastInRow = false;
		move = false;
		trail.enabled = false;
		BallFromPlayer = null;
		trailCnt = trailC;
		SwitchMode(true);
	}

	public void Trash() {
		move = false;
		trail.enabled = false;
		transform.position = new Vector3(10000,0,0);
	}

	public void SwitchMode(bool normal) {
		IsNormal = normal;
		BallFire.SetActive(!IsNormal);
	}

	/// <summary>
	/// Back scans segments 7 to 14, otherwise 14 to the last. Each segment whose ends straddle
	/// strikePointY is sampled at 20 points, excluding p1. The first sample within 0.025 of that
	/// height is returned, and len is set to its path distance from the ball. If nothing matches,
	/// it logs an error and returns zero.
	/// </summary>
	public Vector3 GetIntersectPoint(bool back,float strikePointY,ref float len) {
		float tolerance = 0.025f;
		float ballToFirst = (transform.position - path[0]).magnitude;

		int start = 7;
		int end = 15;

		if(!back) {
			start = 14;
			end = path.Length-1;
		}
		len = 0;
		for(int i = start; i < end; i++) {
			Vector3 p1 = path[i];
			Vector3 p2 = path[i+1];
			Vector3 dir = (p2-p1).normalized;
			if( p1.y <= strikePointY && strikePointY <= p2.y ||
				p2.y <= strikePointY && strikePointY <= p1.y) {

				float lenTotal = (p2 - p1).magnitude;
				float l = lenTotal / 20;
				for(int j = 0; j < 20; j++) {
					Vector3 point = p1 + dir * (j+1) * l;
					if(strikePointY - tolerance <= point.y && point.y <= strikePointY + tolerance) {
						len = (p1-point).magnitude + getLength(i) + ballToFirst;
						return point;
					}
				}
			}
		}
		Debug.LogError("Error GetIntersectPoint: " + strikePointY +"      back: " + back);
		len = 0;
		return Vector3.zero;
	}


	/// <summary>
	/// Sum of the first count segments: count 2 gives |p0 p1| + |p1 p2|.
	/// </summary>
	float getLength(int count) {
		float len = 0;
		for(int i = 0; i < count; i ++) {
			Vector3 p1 = path[i];
			Vector3 p2 = path[i+1];
			len += (p1-p2).magnitude;
		}
		return len;
	}

	void OnDrawGizmos() {
		if(path!=null) {
			Gizmos.color = Color.yellow;
			for(int i = 0; i < path.Length; i++) {
				Gizmos.DrawSphere(path[i], 0.05f);
			}
		}
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(transform.position,0.075f);
	}

	/// <summary>
	/// step is a distance, not a time; the real position, direction and index are left unchanged.
	/// </summary>
	public Vector3 GetFuturePosition(float step) {
		fakeUpdate(step);
		return fakePosition;
	}

	void fakeUpdate(float step) {

		fakeDistanceToGo = distanceToGo;
		fakeDir = dir;
		fakePosition = transform.position;
		fakePosition += fakeDir * step;
		fakeDistanceToGo -= step;

		if(fakeDistanceToGo > 0){
		} else {
			fakePathIndex = pathIndex;
			fakeChangeDir();
			if(fakeDistanceToGo < 0)
				fakeChangeDir();
			if(fakeDistanceToGo < 0)
				fakeChangeDir();
		}
	}

	/// <summary>
	/// Unlike changeDir, running out of points only returns, leaving fakePosition where the step
	/// put it.
	/// </summary>
	void fakeChangeDir() {
		fakePathIndex++;
		if(fakePathIndex >= path.Length) {
			return;
		}
		fakePosition = path[fakePathIndex - 1];

		float tmpDistance = (path[fakePathIndex - 1] - path[fakePathIndex]).magnitude;
		fakeDir = (path[fakePathIndex] - fakePosition).normalized;
		fakePosition = fakePosition + fakeDir * Mathf.Abs(fakeDistanceToGo);
		fakeDistanceToGo = tmpDistance + fakeDistanceToGo;
	}
}
