/*
 * Singleton component holding sprite references set in the Unity inspector: field, banner,
 * background, stand and face sets, plus single machine-face and gift sprites.
 */
using UnityEngine;
using System.Xml.Serialization;


public class SpriteKeeper : MonoBehaviourSingleton<SpriteKeeper> {

	public Sprite SprFieldsWhite;
    public Sprite[] SprFields;
	public Sprite[] SprBanners;
	public Sprite[] SprBg;
    public Sprite[] SprTribuneBack;
	public Sprite[] SprTribuneFront;
	public Sprite[] SprTribuneChair;
	public Sprite[] SprTribuneSide;
	public Sprite[] SprFaces;

	public Sprite SprFaceMachine;
	public Sprite SprGift;
	public Sprite[] SprMultiFlags;
}
