// Stand-in for NGUI widgets (UIWidget, UILabel, UI2DSprite): they keep size, alpha, text and sprite.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;

	public int height = 100;

	public float alpha = 1f;

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UI2DSprite : UIWidget
{
	public class AnchorPoint
	{
		public int absolute;
	}

	public Sprite sprite2D;

	public AnchorPoint leftAnchor = new AnchorPoint();

	public AnchorPoint rightAnchor = new AnchorPoint();
}
