using UnityEngine;

/// <summary>
/// A button with a pad/keyboard focus flag. The focus is separate from the GameObject's active state.
/// </summary>
public class PadButton : UIButton
{
	private bool isActive;

	public bool IsActive
	{
		get { return isActive; }
	}

	public void SetActive(bool active)
	{
		isActive = active;
		SetState(active ? UIButtonColor.State.Hover : UIButtonColor.State.Normal, true);
	}
}
