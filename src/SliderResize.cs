/*
 * Switches a slider between two fixed heights and keeps each widget's current width. ResizeFB uses
 * 102 for the main widget and 70 for the bars, and ResizeGC uses 150 and 118. Both also set the y
 * size of the two box colliders to the bar height, so the touch area matches what is drawn.
 */
using UnityEngine;

public class SliderResize : MonoBehaviour
{
	public UIWidget MainWidget;

	public UIWidget ForeWidget;

	public UIWidget BackWidget;

	public BoxCollider ForeBox;

	public BoxCollider BackBox;

	public void ResizeFB()
	{
		MainWidget.SetDimensions((int)MainWidget.localSize.x, 102);
		ForeWidget.SetDimensions((int)ForeWidget.localSize.x, 70);
		BackWidget.SetDimensions((int)BackWidget.localSize.x, 70);
		Vector3 size = ForeBox.size;
		size.y = 70f;
		ForeBox.size = size;
		size = BackBox.size;
		size.y = 70f;
		BackBox.size = size;
	}

	public void ResizeGC()
	{
		MainWidget.SetDimensions((int)MainWidget.localSize.x, 150);
		ForeWidget.SetDimensions((int)ForeWidget.localSize.x, 118);
		BackWidget.SetDimensions((int)BackWidget.localSize.x, 118);
		Vector3 size = ForeBox.size;
		size.y = 118f;
		ForeBox.size = size;
		size = BackBox.size;
		size.y = 118f;
		BackBox.size = size;
	}
}
