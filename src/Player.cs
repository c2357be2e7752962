/*
 * Update moves each player toward a target. goHome fixes the first position as home, a new
 * intersectPoint sends the player running at SPD_TO_BALL, and every strike turns them back home at
 * SPD_AFTER_STRIKE. Strikes are delayed Invoke calls that stop cancels, which is why every
 * match-preparation method runs stop first. strike routes by mode: single-player hands the whole
 * strike to MindBeh, while multiplayer splits between the upper player and the lower one, who also
 * calls SendStrikeData.
 */
using UnityEngine;

/// <summary>
/// A court player. PrepareToStrike/PrepareToServe start a swing; the strike itself comes after the lead
/// time (Invoke, scaled time) and only while the match is playing. The serve spot is where the player
/// stands when the first match starts.
/// </summary>
public class Player : MonoBehaviour
{
	public enum STRIKE_TYPE
	{
		INVALID,
		SERVE,
		SERVE_DOWN,
		FLAT,
		LOB,
		LOB_SMASH,
		SMASH
	}

	private const float SERVE_TIME = 0.5f;
	public const float LEAD = 0.0833f;
	public const float LEAD_LOB_SMASH = 0.28f;

	[HideInInspector]
	public Vector3 intersectPoint;
	[HideInInspector]
	public int strikeDir;
	[HideInInspector]
	public int Skin, Shirt, Shorts;

	public bool WasPerfect { get; set; }
	public bool InputStrike { get; set; }

	public bool IsUp
	{
		get { return this == MonoBehaviourSingleton<MindBeh>.Instance.PlayerUp; }
	}

	private bool serving;
	private bool homeSet;
	private Vector3 home;
	private Vector3 target;
	private Vector3 seenIntersect;
	private float moveSpd;

	public void SetServePosition()
	{
		goHome();
		serving = true;
	}

	public void SetTakeServePosition()
	{
		goHome();
		serving = false;
	}

	private void goHome()
	{
		if (!homeSet)
		{
			home = transform.position;
			homeSet = true;
		}
		transform.position = home;
		target = home;
		// Remembering the current intersectPoint keeps Update from running after a strike point
		// left over from the last rally.
		seenIntersect = intersectPoint;
		moveSpd = 0f;
	}

	public void Sleep()
	{
		stop();
		serving = false;
		gameObject.SetActive(false);
	}

	public void Waiting()
	{
		gameObject.SetActive(true);
	}

	public void PrepareToMatch(PlayerData data)
	{
		stop();
		// The upper player takes the look from the given PlayerData; the lower one wears the look
		// saved in SaveData.
		if (IsUp)
		{
			Skin = data.LookSkin;
			Shirt = data.LookTShirt;
			Shorts = data.LookShorts;
		}
		else
		{
			Skin = PersistenceData.Instance.SaveData.SkinIndex;
			Shirt = PersistenceData.Instance.SaveData.ShirtIndex;
			Shorts = PersistenceData.Instance.SaveData.ShortsIndex;
		}
	}

	public void PrepareToMatchMulti(int skin, int shirt, int shorts)
	{
		stop();
		Skin = skin;
		Shirt = shirt;
		Shorts = shorts;
	}

	public void PrepareToStrike(bool isNormal, STRIKE_TYPE incoming)
	{
		// In single-player, the first PrepareToStrike after SetServePosition becomes the serve,
		// with the longer SERVE_TIME delay; in multiplayer the serving flag is ignored here and
		// the strike lead applies.
		if (serving && !MonoBehaviourSingleton<MindBeh>.Instance.IsMultiplayerMode())
		{
			serving = false;
			Invoke("serveMoment", SERVE_TIME);
			return;
		}
		// A lob smash is met later: after 0.28 s instead of 0.0833 s.
		Invoke("strikeMoment", incoming == STRIKE_TYPE.LOB_SMASH ? LEAD_LOB_SMASH : LEAD);
	}

	public void PrepareToServe()
	{
		serving = false;
		Invoke("serveMoment", SERVE_TIME);
	}

	public void EndGame(bool won)
	{
		stop();
	}

	private void stop()
	{
		CancelInvoke();
		InputStrike = false;
		WasPerfect = false;
	}

	private void serveMoment()
	{
		strike(true);
	}

	private void strikeMoment()
	{
		strike(false);
	}

	private void strike(bool serve)
	{
		MindBeh mind = MonoBehaviourSingleton<MindBeh>.Instance;
		if (!mind.IsPlaying())
			return;
		if (!mind.IsMultiplayerMode())
		{
			// WasPerfect counts only for returns, never for a serve.
			mind.StrikeBall(this, serve, IsUp, !serve && WasPerfect, racketPosition());
		}
		else if (IsUp)
		{
			mind.StrikeBallMultiUp(this, true);
		}
		else
		{
			MonoBehaviourSingleton<ServerMultiLogic>.Instance.SendStrikeData();
			mind.StrikeBallMultiMe(this, serve, false);
		}
		// Cleared after each strike so a perfect hit does not carry over to the next one.
		WasPerfect = false;
		target = home;
		moveSpd = Declaration.SPD_AFTER_STRIKE;
	}

	private Vector3 racketPosition()
	{
		// Without a child named Racket, the body position is used instead.
		Transform racket = transform.FindChild("Racket");
		return racket != null ? racket.position : transform.position;
	}

	private void Update()
	{
		// Run to the strike point once it is set, and back to the spot after the strike.
		if ((intersectPoint - seenIntersect).sqrMagnitude > 0f)
		{
			seenIntersect = intersectPoint;
			// The height of the strike point is ignored so the player stays at their own height.
			target = new Vector3(intersectPoint.x, transform.position.y, intersectPoint.z);
			moveSpd = Declaration.SPD_TO_BALL;
		}
		Vector3 d = target - transform.position;
		float step = moveSpd * Time.deltaTime;
		// Snaps to the target when it lies within this frame's step, so the player never
		// overshoots; with moveSpd 0 they stay put.
		transform.position = d.magnitude <= step ? target : transform.position + d.normalized * step;
	}
}
