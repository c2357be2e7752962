using UnityEngine;

#if UNITY_ANDROID
using System;
#endif
#if UNITY_IOS
#endif

public class MenuLogic : MonoBehaviourSingleton<MenuLogic>
{
	public enum MENU_TYPE
	{
		M_INVALID,
		M_MAIN,
		M_TOURNAMENT,
		M_SETTINGS,
		M_TABLE,
		M_ENDLESS,
		M_ABOUT,
		M_CREDITS,		
		M_CHARACTER,
		M_CHALLENGE,
		M_MULTIPLAYER,
		M_MULTIPLAYERTABLE,
	};

	public GameLogic GameLogic;
	public UpsightIntegration UpsightInt;

	public MenuMain			MenuMain;
	public MenuTournament	MenuTournament;
	public MenuTable		MenuTable;
	public MenuSettings		MenuSettings;
	public MenuEndless		MenuEndless;
	public MenuAbout		MenuAbout;
	public MenuCreadits		MenuCredits;
	public MenuCharacter	MenuCharacter;
	public MenuChallenge	MenuChallenge;
	public MenuMultiplayer	MenuMultiplayer;
	public MenuTableMultiplayer MenuTableMultiplayer;

	public Hud				Hud;
	public FadeMenu			Fade;

	MENU_TYPE				CurrMenuType;
	MenuBase				CurrMenuBase;

	public PopupPromo		PopupPromo;
	public PopupWon			PopupWon;
	public PopupCharacter	PopupCharacter;
	public PopupInfo		PopupInfo;
	public PopupSave		PopupSave;
	public PopupLanguage	PopupLanguage;
	public PopupQuestion	PopupQuestion;
	public PopupQuit		PopupQuit;
	public PopupQuestion2Season PopupQuestion2Season;
	public Sprite			GooglePlayIcon;
	
	void Awake()
	{
		if (!PersistenceData.Instance.SaveData.Terms) {
			GameObject obj = GameObject.Find("BtnGC");
			if(obj != null) {
				Vector3 btnGCPos = obj.transform.localPosition;
				GameObject.DestroyImmediate(obj);

				GameObject objFB = GameObject.Find("BtnFB");
				objFB.transform.localPosition = btnGCPos;
			}
			 
			obj = GameObject.Find("BtnGameCenter");
			if(obj != null) { 			
				GameObject.DestroyImmediate(obj);
			}
			
			obj = GameObject.Find("Icon_GC");
			if(obj != null) {
				GameObject.DestroyImmediate(obj);
			}
		}
	}

	void Start()
	{
		UpsightInt = FindObjectOfType<UpsightIntegration>();

		PopupWon.gameObject.SetActive(false);

		// I want to count ads
		PersistenceData.Instance.SaveData.AdsCounter.SaveWatchedAd();
		PersistenceData.Instance.SaveData.AdsCounter.GetLast7Days();

		StartMenu();
	}
	
	public void StartMenu()
	{
		MonoBehaviourSingleton<Cloud>.Instance.StartManually();
		MonoBehaviourSingleton<IAPurchase>.Instance.StartManually();
		MonoBehaviourSingleton<MATracker>.Instance.StartManually();
		MonoBehaviourSingleton<SndManager>.Instance.StartManually();
		
		UpsightInt.StartOnMainScene ();
		UpsightInt.GetAdController().CustomParameters.IsOverage = PersistenceData.Instance.SaveData.Terms;
		
		MonoBehaviourSingleton<OffersTennis>.Instance.Init();
		
		Hud.gameObject.SetActive(false);
		
		MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.MENU);
		
		MenuTournament.Close();
		MenuTable.Close();
		MenuSettings.Close();
		MenuEndless.Close();
		MenuAbout.Close();
		MenuCredits.Close();
		MenuCharacter.Close();
		MenuChallenge.Close();
		MenuMultiplayer.Close();
		MenuTableMultiplayer.Close();
		
		SwitchMenu(MENU_TYPE.M_MAIN);
		CurrMenuBase = MenuMain;
		CurrMenuType = MENU_TYPE.M_MAIN;
		
		MonoBehaviourSingleton<GCManager>.Instance.StartGC();

		MonoBehaviourSingleton<FBLogic>.Instance.Init();
		MonoBehaviourSingleton<LocalPushNotify>.Instance.Init();
		MonoBehaviourSingleton<FlurryLogic>.Instance.Init();
		MonoBehaviourSingleton<FBLogic>.Instance.CheckWinFBOpen();
	}
	
	public void CloseMenu()
	{
		CurrMenuBase.Close();
		CurrMenuBase = null;
		
		// forzo la nuova apertura del menu character
		CurrMenuType = MENU_TYPE.M_INVALID;
		
		MonoBehaviourSingleton<OffersTennis>.Instance.DeactiveOffers();
	}

	public void CloseTourMenu()
	{
		CurrMenuBase.Close();
		CurrMenuBase = null;
		
		// forzo la nuova apertura del menu character
		CurrMenuType = MENU_TYPE.M_INVALID;
	}
	
	public void SwitchMenu(MENU_TYPE toChangeMenu)
	{
		if (toChangeMenu == CurrMenuType)
			return;

		if( CurrMenuType == MENU_TYPE.M_TOURNAMENT && toChangeMenu != MENU_TYPE.M_MAIN ) 
			MonoBehaviourSingleton<OffersTennis>.Instance.DeactiveOffers();
		else if( CurrMenuType == MENU_TYPE.M_MAIN && toChangeMenu != MENU_TYPE.M_TOURNAMENT ) 
			MonoBehaviourSingleton<OffersTennis>.Instance.DeactiveOffers();

		if( toChangeMenu == MENU_TYPE.M_MAIN && CurrMenuType == MENU_TYPE.M_INVALID )
			MonoBehaviourSingleton<OffersTennis>.Instance.ActiveOffers(true);
		else if( toChangeMenu == MENU_TYPE.M_MAIN && CurrMenuType != MENU_TYPE.M_TOURNAMENT )
			MonoBehaviourSingleton<OffersTennis>.Instance.ActiveOffers(false);
		else if(toChangeMenu == MENU_TYPE.M_TOURNAMENT && CurrMenuType != MENU_TYPE.M_MAIN)
			MonoBehaviourSingleton<OffersTennis>.Instance.ActiveOffers(false);
		
		if (CurrMenuBase != null)
			CurrMenuBase.Close();

		if (toChangeMenu == MENU_TYPE.M_MAIN)
		{
			MenuMain.Open();
			CurrMenuBase = MenuMain;
		}
		else if (toChangeMenu == MENU_TYPE.M_TOURNAMENT)
		{
			MenuTournament.Open();
			CurrMenuBase = MenuTournament;
		}
		else if (toChangeMenu == MENU_TYPE.M_SETTINGS)
		{
			MenuSettings.Open();
			CurrMenuBase = MenuSettings;
		}
		else if (toChangeMenu == MENU_TYPE.M_ENDLESS)
		{
			MenuEndless.Open();
			CurrMenuBase = MenuEndless;
		}
		else if (toChangeMenu == MENU_TYPE.M_ABOUT) 
		{
			MenuAbout.Open();
			CurrMenuBase = MenuAbout;
		}
		else if (toChangeMenu == MENU_TYPE.M_CREDITS) 
		{
			MenuCredits.Open();
			CurrMenuBase = MenuCredits;
		}
		else if (toChangeMenu == MENU_TYPE.M_CHALLENGE) 
		{
			MenuChallenge.Open();
			CurrMenuBase = MenuChallenge;
		}
		else if (toChangeMenu == MENU_TYPE.M_CHARACTER) 
		{
			MenuCharacter.Open();
			CurrMenuBase = MenuCharacter;
		}
		else if (toChangeMenu == MENU_TYPE.M_MULTIPLAYER) 
		{
			MenuMultiplayer.Open();
			CurrMenuBase = MenuMultiplayer;
		}
		else if (toChangeMenu == MENU_TYPE.M_MULTIPLAYERTABLE) 
		{
			MenuTableMultiplayer.Open();
			CurrMenuBase = MenuTableMultiplayer;
		}

		CurrMenuType = toChangeMenu;
	}
	
	public void GoToGamePlay()
	{
		CurrMenuType = MENU_TYPE.M_INVALID;

		Hud.gameObject.SetActive(true);
		MenuMain.gameObject.SetActive(false);
		MenuTournament.gameObject.SetActive(false);
		MenuTable.gameObject.SetActive(false);
		MenuSettings.gameObject.SetActive(false);
		MenuEndless.gameObject.SetActive(false);
		MenuAbout.gameObject.SetActive(false);
		MenuCredits.gameObject.SetActive(false);
		MenuCharacter.gameObject.SetActive(false);
		MenuChallenge.gameObject.SetActive(false);
		MenuMultiplayer.gameObject.SetActive(false);
		MenuTableMultiplayer.gameObject.SetActive(false);
	}

	public void LunchMultiplayerMenu(bool win)
	{
		if (CurrMenuType == MENU_TYPE.M_MULTIPLAYERTABLE)
			return;
		
		if (CurrMenuBase != null)
			CurrMenuBase.Close();

		if(MonoBehaviourSingleton<ServerMultiLogic>.Instance.MatchInvite == ServerMultiLogic.MATCH_TYPE.MM_INVITE)
		{
			MenuTableMultiplayer.OpenWithFriend(win);
		}
		else
		{
			MenuTableMultiplayer.Open();
		}
		
		CurrMenuBase = MenuTableMultiplayer;
		CurrMenuType = MENU_TYPE.M_MULTIPLAYERTABLE;
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.GAMEPLAY);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.MENU);
	}

	public void LunchChallengeMenu()
	{
		if (CurrMenuType == MENU_TYPE.M_CHALLENGE)
			return;
		
		if (CurrMenuBase != null)
			CurrMenuBase.Close();
		
		MenuChallenge.Open();
		CurrMenuBase = MenuChallenge;
		CurrMenuType = MENU_TYPE.M_CHALLENGE;
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.GAMEPLAY);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.MENU);
	}
	
	public void LunchTableLose(Tournament tour)
	{
		if (CurrMenuType == MENU_TYPE.M_TABLE)
			return;
		
		if (CurrMenuBase != null)
			CurrMenuBase.Close();
		
		if (tour.Type == Tournament.T_TYPE.ENDLESS)
		{
			// in caso di endless
			int score = MonoBehaviourSingleton<MindBeh>.Instance.GetEndlessScore();
			if (score > PersistenceData.Instance.SaveData.EndlessScore)
			{
				PersistenceData.Instance.SaveData.EndlessScore = score;
				PersistenceData.Instance.Save();
			}
			else if (PersistenceData.Instance.SaveData.EndlessScore > score)
			{
				score = PersistenceData.Instance.SaveData.EndlessScore;
				PersistenceData.Instance.Save();
			}

			MonoBehaviourSingleton<GCManager>.Instance.SubmitScore(score);
			MonoBehaviourSingleton<FBLogic>.Instance.CheckWinFBOpen();
			MonoBehaviourSingleton<FBLogic>.Instance.SetScore(MonoBehaviourSingleton<MindBeh>.Instance.GetEndlessScore());
			MenuEndless.Open();
			CurrMenuBase = MenuEndless;
			CurrMenuType = MENU_TYPE.M_ENDLESS;
		}			
		else
		{
			MenuTable.OpenWithTournament(tour, false);
			CurrMenuBase = MenuTable;
			CurrMenuType = MENU_TYPE.M_TABLE;
		}
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.GAMEPLAY);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.MENU);
	}
	
	public void LunchTableWon(Tournament tour)
	{
		if (CurrMenuType == MENU_TYPE.M_TABLE)
			return;
		
		if (CurrMenuBase != null)
			CurrMenuBase.Close();
		
		MenuTable.OpenWithTournament(tour, true);
		CurrMenuBase = MenuTable;
		CurrMenuType = MENU_TYPE.M_TABLE;
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.GAMEPLAY);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.MENU);
	}
	
	public MENU_TYPE GetCurrMenu()
	{
		return CurrMenuType;
	}
	
	void Update() 
	{
	}
}
