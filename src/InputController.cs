using UnityEngine;

/// <summary>
/// Feeds the open menu each frame: a touch swipe as a SWIPE_DIR (MenuMain reads the arrow keys itself
/// inside InputSwipe, so keys are not converted), and the remote's OK button "B" as Click.
/// </summary>
public class InputController : MonoBehaviour
{
	public enum SWIPE_DIR
	{
		SWIPE_NONE,
		SWIPE_UP,
		SWIPE_DOWN,
		SWIPE_LEFT,
		SWIPE_RIGHT
	}

	private const float SWIPE_MIN = 100f;

	private Vector2 touchStart;

	private MenuBase[] menus;

	void Start()
	{
		// The screens are fixed scene objects: look them up once, not every frame.
		menus = FindObjectsOfType<MenuBase>(true);
	}

	void Update()
	{
		MenuBase menu = null;
		foreach (MenuBase m in menus)
		{
			if (m.IsActive && m.gameObject.activeInHierarchy)
			{
				menu = m;
				break;
			}
		}
		SWIPE_DIR dir = readSwipe();
		if (menu == null)
			return;
		menu.InputSwipe(dir);
		if (menu.IsActive && Input.GetButtonDown("B"))
			menu.Click();
	}

	private SWIPE_DIR readSwipe()
	{
		SWIPE_DIR dir = SWIPE_DIR.SWIPE_NONE;
		foreach (Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Began)
			{
				touchStart = t.position;
			}
			else if (t.phase == TouchPhase.Ended)
			{
				Vector2 d = t.position - touchStart;
				if (Mathf.Abs(d.x) >= SWIPE_MIN || Mathf.Abs(d.y) >= SWIPE_MIN)
				{
					if (Mathf.Abs(d.x) > Mathf.Abs(d.y))
						dir = d.x > 0 ? SWIPE_DIR.SWIPE_RIGHT : SWIPE_DIR.SWIPE_LEFT;
					else
						dir = d.y > 0 ? SWIPE_DIR.SWIPE_UP : SWIPE_DIR.SWIPE_DOWN;
				}
			}
		}
		return dir;
	}
}
