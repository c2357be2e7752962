/*
 * Drives the timing bar for one strike. Init places the target rect at a given z and starts the
 * line at z 4, moving it so it reaches the rect after tTIntersect seconds. Update moves the line,
 * fades the sprites and ends the window at the rect start. InputDevice scores a tap by which fifth
 * of the rect the line is in and reports it to MindBeh. AfterStrike and ClearLine fade or hide the
 * bar afterwards.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
	public GameLogic Logic;

	public Player PlayerDown;

	public GameObject TxtPerfect;

	private TextMesh txtPerfectMesh;

	public Transform TransRect;

	public Transform TransLine;

	private bool move;

	private float spd;

	private float speed = 10f;

	private float heightStart = 1f;

	private float height;

	private bool invertAlpha;

	private float alpha;

	private float toAlpha;

	private bool updateAlpha;

	public SpriteRenderer[] sprites;

	public Animator AnimBlur;

	private bool inputFirst;

	private Vector2 zoneY1 = Vector2.zero;

	private Vector2 zoneO1 = Vector2.zero;

	private Vector2 zoneR = Vector2.zero;

	private Vector2 zoneO2 = Vector2.zero;

	private Vector2 zoneY2 = Vector2.zero;

	private void Start()
	{
		colorAlpha(0f);
	}

	private void Update()
	{
		if (updateAlpha)
		{
			// Alpha changes by speed per second, so at the default 10 a full fade takes 0.1 s. A
			// finished fade-out hides the object unless invertAlpha is set, as it is in rain.
			if (toAlpha == 0f)
			{
				alpha -= Time.deltaTime * speed;
				if (alpha <= 0f)
				{
					alpha = 0f;
					updateAlpha = false;
					if (!invertAlpha)
					{
						base.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				alpha += Time.deltaTime * speed;
				if (alpha >= 1f)
				{
					alpha = 1f;
					updateAlpha = false;
				}
			}
			colorAlpha(alpha);
		}
		if (move)
		{
			Vector3 position = TransLine.position;
			position.z -= Time.deltaTime * spd;
			TransLine.position = position;
			// In the line-stop tutorial step the game freezes once the line is within 1.6 of the
			// rect start.
			if (MonoBehaviourSingleton<MindBeh>.Instance.TutState == MindBeh.TUT_STATE.T_LINE_STOP && TransRect.position.z - 1.6f <= position.z && position.z <= TransRect.position.z + 1.6f)
			{
				Time.timeScale = 0f;
				MonoBehaviourSingleton<MindBeh>.Instance.NextTutorialState();
			}
			// With PlaySelf, the tap is made automatically when the line is within 0.9 of the rect
			// start.
			if (Logic.PlaySelf && TransRect.position.z - 0.9f <= position.z && position.z <= TransRect.position.z + 0.9f)
			{
				InputDevice();
			}
			// Reaching the rect start ends the window. Because inputFirst is set here, a later
			// InputDevice call only stops the line and does not score.
			if (position.z <= TransRect.position.z)
			{
				move = false;
				PlayerDown.InputStrike = false;
				inputFirst = true;
			}
		}
	}

	public void Prepare(int tourId, float scale, bool isMachineMode)
	{
		colorAlpha(0f);
		TxtPerfect.SetActive(false);
		base.gameObject.SetActive(false);
		if (txtPerfectMesh == null)
		{
			txtPerfectMesh = TxtPerfect.GetComponent<TextMesh>();
		}
	}

	public void Init(float zPos, float tTIntersect, bool isLobSmash, float scaleRect, bool activeRect)
	{
		TransRect.gameObject.SetActive(activeRect);
		TransLine.gameObject.SetActive(true);
		base.transform.position = Vector3.zero;
		base.gameObject.SetActive(true);
		inputFirst = false;
		// Lob or smash strikes get a rect scale of at least 1.4.
		if (isLobSmash && scaleRect < 1.4f)
		{
			scaleRect = 1.4f;
		}
		updateRectSize(scaleRect);
		Vector3 position = TransRect.position;
		position.z = zPos;
		TransRect.position = position;
		alpha = 0f;
		toAlpha = 1f;
		speed = 10f;
		invertAlpha = false;
		AnimBlur.gameObject.SetActive(false);
		// In rain the bar starts visible and fades out at (tTIntersect + 0.5) * 1.1 per second.
		// Sprites 0 and 1 are left out of that fade, and the line sprite is forced opaque.
		if (MonoBehaviourSingleton<WeatherManager>.Instance.Type == WeatherManager.TYPE.RAIN)
		{
			speed = (tTIntersect + 0.5f) * 1.1f;
			alpha = 1f;
			toAlpha = 0f;
			invertAlpha = true;
			AnimBlur.gameObject.SetActive(true);
			AnimBlur.Play(0, 0);
			AnimBlur.transform.position = position;
			colorAlphaForceLine(1f);
		}
		updateAlpha = true;
		colorAlpha(alpha);
		move = true;
		Vector3 linePosition = TransLine.position;
		linePosition.z = 4f;
		TransLine.position = linePosition;
		// Speed that brings the line from z 4 to the rect in tTIntersect seconds; for example,
		// zPos 1 and 0.5 s give 6 units per second.
		spd = (linePosition.z - zPos) / tTIntersect;
		TxtPerfect.SetActive(false);
	}

	public void AfterStrike()
	{
		// A fade-out already in progress or an invisible bar is hidden at once; otherwise a normal
		// fade-out starts from full alpha.
		if ((toAlpha == 0f && updateAlpha) || alpha == 0f)
		{
			base.gameObject.SetActive(false);
			return;
		}
		alpha = 1f;
		toAlpha = 0f;
		updateAlpha = true;
		invertAlpha = false;
		speed = 10f;
	}

	private void colorAlpha(float alpha)
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			// While invertAlpha is set, sprites 0 and 1 keep their own alpha.
			if (!invertAlpha || (i != 0 && i != 1))
			{
				Color color = sprites[i].color;
				color.a = alpha;
				sprites[i].color = color;
			}
		}
	}

	public void colorAlphaForceLine(float alpha)
	{
		Color color = sprites[0].color;
		color.a = alpha;
		sprites[0].color = color;
	}

	public void InputDevice()
	{
		if (inputFirst && PlayerDown.InputStrike)
		{
			return;
		}
		if (inputFirst)
		{
			move = false;
			PlayerDown.InputStrike = false;
			return;
		}
		move = false;
		inputFirst = true;
		// A tap before the line reaches the rect's far edge (start + height) counts as a miss.
		if (TransRect.position.z + height >= TransLine.position.z)
		{
			PlayerDown.InputStrike = true;
			float z = TransLine.position.z;
			// The rect is split into five equal bands scored 40, 75, 100, 75, 40, and a shared
			// boundary goes to the earlier band. With height 1.8 each band is 0.36, so a line at
			// start + 0.8 scores 100. A line below the start matches no band and scores 0.
			float bandWidth = height / 5f;
			zoneY1 = new Vector2(TransRect.position.z, TransRect.position.z + bandWidth);
			zoneO1 = new Vector2(zoneY1.y, zoneY1.y + bandWidth);
			zoneR = new Vector2(zoneO1.y, zoneO1.y + bandWidth);
			zoneO2 = new Vector2(zoneR.y, zoneR.y + bandWidth);
			zoneY2 = new Vector2(zoneO2.y, zoneO2.y + bandWidth);
			float points = 0f;
			if (zoneY1.x <= z && z <= zoneY1.y)
			{
				points = 40f;
			}
			else if (zoneO1.x <= z && z <= zoneO1.y)
			{
				points = 75f;
			}
			else if (zoneR.x <= z && z <= zoneR.y)
			{
				points = 100f;
			}
			else if (zoneO2.x <= z && z <= zoneO2.y)
			{
				points = 75f;
			}
			else if (zoneY2.x <= z && z <= zoneY2.y)
			{
				points = 40f;
			}
			if (MenuDebug.PLAYSELF_LOWSCORE)
			{
				points = 1f;
			}
			// A perfect hit outside machine mode shows a localized label sized by language and
			// multiplayer mode, plays a voice line and records the perfect.
			if (points == 100f && !MonoBehaviourSingleton<MindBeh>.Instance.IsMachineMode())
			{
				PlayerDown.WasPerfect = true;
				float fontSize = 0.33f;
				if (Localization.language.Equals(Declaration.LANGUAGE_POLISH))
				{
					fontSize = 0.27f;
				}
				if (Localization.language.Equals(Declaration.LANGUAGE_ITALIANO))
				{
					fontSize = 0.24f;
				}
				if (Localization.language.Equals(Declaration.LANGUAGE_SPANISH))
				{
					fontSize = ((!MonoBehaviourSingleton<MindBeh>.Instance.IsMultiplayerMode()) ? 0.24f : 0.2f);
				}
				if (Localization.language.Equals(Declaration.LANGUAGE_PORTUGAL))
				{
					fontSize = 0.26f;
				}
				if (Localization.language.Equals(Declaration.LANGUAGE_GERMAN) && MonoBehaviourSingleton<MindBeh>.Instance.IsMultiplayerMode())
				{
					fontSize = 0.25f;
				}
				TxtPerfect.GetComponent<TextMesh>().characterSize = fontSize;
				TxtPerfect.SetActive(true);
				if (MonoBehaviourSingleton<MindBeh>.Instance.IsMultiplayerMode())
				{
					TxtPerfect.GetComponent<TextMesh>().text = Localization.Get("MENU_MULTIPLAYER_STRIKE_PERFECT");
				}
				else
				{
					TxtPerfect.GetComponent<TextMesh>().text = Localization.Get("GAME_PERFECT");
				}
				MonoBehaviourSingleton<SndManager>.Instance.PlayVoicePositive(WeatherManager.GetSeasonNum(MonoBehaviourSingleton<MindBeh>.Instance.tournament.Id));
				MonoBehaviourSingleton<MindBeh>.Instance.AddPerfect();
				MonoBehaviourSingleton<MindBeh>.Instance.AddPerfectRow(false);
			}
			else if (points != 100f && !MonoBehaviourSingleton<MindBeh>.Instance.IsMachineMode())
			{
				MonoBehaviourSingleton<MindBeh>.Instance.AddPerfectRow(true);
			}
			// All four score methods run for every accepted tap, whatever the mode.
			MonoBehaviourSingleton<MindBeh>.Instance.AddScore(points, points == 100f);
			MonoBehaviourSingleton<MindBeh>.Instance.AddScoreEndless(points == 100f);
			MonoBehaviourSingleton<MindBeh>.Instance.AddScoreMachine();
			MonoBehaviourSingleton<MindBeh>.Instance.AddScoreMulti();
		}
		else
		{
			move = false;
			PlayerDown.InputStrike = false;
			MonoBehaviourSingleton<MindBeh>.Instance.WrongTimerInput();
		}
	}

	private void updateRectSize(float size)
	{
		TransRect.localScale = new Vector3(1.73f, size, 0f);
		AnimBlur.transform.localScale = new Vector3(1.73f, 1f, size);
		height = heightStart * size;
	}

	public void SetFailTxt()
	{
		TxtPerfect.GetComponent<TextMesh>().text = Localization.Get("GAME_FAILED");
		TxtPerfect.SetActive(true);
	}

	public void ClearLine()
	{
		updateAlpha = false;
		Color color = sprites[0].color;
		color.a = 0f;
		sprites[0].color = color;
	}

	public void StopMove()
	{
		move = false;
	}
}
