/*
 * Moves the credits scroll view by a speed that eases toward speedVec while the view is not
 * pressed and drops to zero while it is. OnPress keeps the press state, and movement is applied
 * only while the speed's y is positive, scaled by frame time.
 */
using UnityEngine;

public class ScrollCreditsAnim : MonoBehaviour
{
	public GameObject container;

	public UIScrollView scrollView;

	public UIWrapContent wrap;

	public UIDragScrollView dragScroll;

	private Vector3 speed = Vector3.zero;

	public Vector3 speedVec = new Vector3(0f, -1.0f, 0f);

	private bool isDown;

	public void Lunch()
	{
	}

	private void Update()
	{
		if (isDown)
		{
			speed.y = 0f;
		}
		else if (speed.y < speedVec.y)
		{
			if (speed.y > speedVec.y - 0.001f)
			{
				speed = speedVec;
			}
			speed = Vector3.Lerp(speed, speedVec, Time.deltaTime);
		}
		if (speed.y > 0f)
		{
			scrollView.MoveAbsolute(speed * Time.deltaTime);
		}
	}

	private void OnPress(bool isDown)
	{
		this.isDown = isDown;
	}
}
