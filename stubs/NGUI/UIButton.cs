// Stand-in for NGUI buttons and callbacks (UICamera, UIButtonColor, UIButton, EventDelegate).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType
	{
		UI_3D,
		UI_2D
	}

	public EventType eventType = EventType.UI_3D;
}

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Disabled
	}

	/// <summary>
	/// Empty here, whereas in NGUI SetState changes the button's color to the color set for that
	/// state.
	/// </summary>
	public void SetState(State state, bool instant)
	{
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class EventDelegate
{
	private Action callback;

	public EventDelegate(Action callback)
	{
		this.callback = callback;
	}

	public void Execute()
	{
		if (callback != null)
		{
			callback();
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate d in list.ToArray())
		{
			d.Execute();
		}
	}
}
