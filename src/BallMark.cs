/*
 * Hides its object ten seconds after each enable.
 */
using UnityEngine;

public class BallMark : MonoBehaviour {
	float ttl = 5;
	void OnEnable() {
		ttl = 10;
	}
	void Update () {
		ttl-=Time.deltaTime;
		if (ttl <= 0) {
			gameObject.SetActive(false);
		}
	}
}
