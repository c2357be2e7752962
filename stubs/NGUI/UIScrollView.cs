// Stand-in for NGUI scrolling (UIScrollView, UIPanel, UIGrid, UIWrapContent, UIDragScrollView): they keep their state.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	private UIPanel mPanel;

	private Vector3 moved = Vector3.zero;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
				if (mPanel == null)
				{
					mPanel = gameObject.AddComponent<UIPanel>();
				}
			}
			return mPanel;
		}
	}

	public void MoveAbsolute(Vector3 delta)
	{
		transform.localPosition += delta;
		moved += delta;
	}

	public void ResetPosition()
	{
		transform.localPosition -= moved;
		moved = Vector3.zero;
	}
}

public class UIPanel : MonoBehaviour
{
	public void SetRect(float x, float y, float width, float height)
	{
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100f;

	// Lays the active children out in one column, top down.
	public void Reposition()
	{
		int row = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				child.localPosition = new Vector3(0f, -cellHeight * row++, 0f);
			}
		}
	}
}

public class UIWrapContent : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
}
