/*
 * Holds the current view type, which is VIEW_NORMAL unless changed.
 */
using UnityEngine;

public class View : MonoBehaviour
{
	public enum VIEW_TYPE
	{
		VIEW_NORMAL,
		VIEW_3D_TV
	}

	[HideInInspector]
	public VIEW_TYPE ViewType = VIEW_TYPE.VIEW_NORMAL;
}
