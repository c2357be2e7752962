/*
 * An effect that hides its object half a second after starting.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	private const float ANIM_TIME = 0.5f;

	public void LunchAnim()
	{
		Invoke("endAnim", ANIM_TIME);
	}

	private void endAnim()
	{
		gameObject.SetActive(false);
	}
}
