/*
 * Base for menu screens. Awake falls back to the MenuLogic singleton when none is assigned in the
 * scene. Open and Close keep IsActive in step with the object's active state, and Update, Click
 * and InputSwipe are empty hooks for subclasses.
 */
using UnityEngine;

public class MenuBase : MonoBehaviour
{
	public MenuLogic MenuLogic;

	private bool isActive;

	public bool IsActive
	{
		get { return isActive; }
	}

	public virtual void Awake()
	{
		if (MenuLogic == null)
		{
			MenuLogic = MonoBehaviourSingleton<MenuLogic>.Instance;
		}
	}

	public virtual void Open()
	{
		isActive = true;
		gameObject.SetActive(true);
	}

	public virtual void Close()
	{
		isActive = false;
		gameObject.SetActive(false);
	}

	public virtual void Update()
	{
	}

	public virtual void Click()
	{
	}

	public virtual void InputSwipe(InputController.SWIPE_DIR dir)
	{
	}
}
