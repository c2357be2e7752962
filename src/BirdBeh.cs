/*
 * Places a bird sitting at a given spot. Once any active ball from PoolBall comes within a squared
 * distance of 1.5, the bird flies off at 13 units per second toward x 10 or -10 until the distance
 * is covered, then parks at Declaration.TRASH.
 */
using UnityEngine;

public class BirdBeh : MonoBehaviour {

	public bool Active;

	public SpriteRenderer Sprite;

	public BasicPool PoolBall;

	public enum STATE {
		S_INVALID,
		S_FLY_RUN,
		S_SIT
	}
	Vector3 toFallow;
	float distance = 0;
	Vector3 dir;

	STATE state = STATE.S_INVALID;
	Animator animator;
	public void Clear() {
		Active = false;
		state = STATE.S_INVALID;
		transform.position = Declaration.TRASH;
	}

	public void Lunch(Vector3 toPosition) {

		Sprite.flipX = UnityEngine.Random.value > 0.5f;
		Active = true;
		state = STATE.S_SIT;
		if(animator == null) {
			animator = GetComponent<Animator>();
		}

		toFallow = toPosition;
		transform.position = new Vector3(toFallow.x,toFallow.y,toFallow.z);

		// toFallow equals the position here, so dir is zero until the bird takes off.
		dir = (toFallow - transform.position).normalized;

		animator.Play("Anim_BirdSit",0,0);
	}

	void Update () {
		if(!Active)
			return;

		if(state == STATE.S_FLY_RUN) {
			Vector3 newPos = transform.position;
			Vector3 by = dir * Time.deltaTime * 13;
			newPos += by;
			distance -= by.magnitude;
			transform.position = newPos;
			if(distance <= 0) {
				Clear();
			}
		} else if(state == STATE.S_SIT) {
			if(scareByBall()) {
				animator.Play("Anim_BirdFly",0,0);
				state = STATE.S_FLY_RUN;
				float z = transform.position.z;
				// Uses the int overload, so y is a whole number from 3 to 29.
				float y = UnityEngine.Random.Range(3,30);
				float x = 10;
				// A flipped sprite flies toward x -10, otherwise toward +10.
				if(Sprite.flipX) {
					x = -10;
				}
				toFallow = new Vector3(x,y,z);
				dir = (toFallow - transform.position).normalized;
				distance = (transform.position - toFallow).magnitude;
			}
		}
	}

	bool scareByBall() {
		for(int i = 0; i < PoolBall.Pool.Count; i++) {
			if(!PoolBall.Pool[i].activeSelf)
				continue;
			if((PoolBall.Pool[i].transform.position - transform.position).sqrMagnitude < 1.5f) {
				return true;
			}
		}
		return false;
	}
}
