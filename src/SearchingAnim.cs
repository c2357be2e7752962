/*
 * Cycles SprBall through TabSprite, one sprite per Change call, wrapping back to the first.
 */
using UnityEngine;

public class SearchingAnim : MonoBehaviour
{
	public Sprite[] TabSprite;

	public UI2DSprite SprBall;

	private int index;

	public void Change()
	{
		SprBall.sprite2D = TabSprite[index];
		index++;
		if (index >= TabSprite.Length)
		{
			index = 0;
		}
	}

	public void Nothing()
	{
	}
}
