/*
 * Runs the main menu screen: it opens and refreshes the main buttons, forwards taps to MenuLogic's
 * SwitchMenu, and edits the player's look through the PlayerPreview singleton. A skin edit sets
 * saveOnClose, so Close writes the cloud key and saves PersistenceData once instead of on each
 * tap. Open resets the per-visit state and calls RefreshMainMenu, which sets which buttons show
 * from the Terms flag and the unlock counts in TournamentLogic. Update rechecks the Facebook
 * button each frame and the challenge badge about once a second. Swipes and arrow keys move the
 * active flag around a grid of PadButtons, and Click fires the onClick of Play or Random when
 * either holds it.
 */
using UnityEngine;
using Facebook.Unity;

public class MenuMain : MenuBase
{
	public PadButton BtnMulti = null;
	public PadButton BtnPlay = null;
	public PadButton BtnShop = null;
	public PadButton BtnRandom = null;
	public PadButton BtnSettings = null;
	public PadButton BtnChallenge = null;

	public GameObject MultiOff;
	public GameObject ChallengeOff;

	public GameObject BtnFB;
	public GameObject BtnGooglePlayAchievments;

	public GameObject BtnGC;

	public PadButton BtnHeadLeft;
	public PadButton BtnHeadRight;
	
	public PadButton BtnTShirtLeft;
	public PadButton BtnTShirtRight;
	
	public PadButton BtnShortsLeft;
	public PadButton BtnShortsRight;
	
	/// <summary>
	/// Set by each skin click and cleared by Open and Close, so a visit with no skin change skips
	/// the save in Close.
	/// </summary>
	bool			saveOnClose = false;
	/// <summary>
	/// Seconds gathered since the last challenge badge check in Update.
	/// </summary>
	private float timerCheckCh;
	
	public GameObject field = null;
	
	public override void Awake()
	{
		base.Awake();
		
		// Puts the menu at the parent's origin, whatever offset it had in the scene.
		transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		// Starts with the tips, popups and multiplayer logic closed, so none of them shows when
		// the menu first appears.
		MonoBehaviourSingleton<TipRanking>.Instance.Close();
		MonoBehaviourSingleton<PopupRateUs>.Instance.Close();
		MonoBehaviourSingleton<TipChallenge>.Instance.Close(true);
		MonoBehaviourSingleton<TipNewSeason>.Instance.Close();
		MonoBehaviourSingleton<TipMultiplayer>.Instance.Close(true);
		MonoBehaviourSingleton<PopupFBDisclaimer>.Instance.Close();
		MonoBehaviourSingleton<ServerMultiLogic>.Instance.Close();

		// Both anchors move by 19, so the button's width stays the same and it only shifts
		// sideways to leave room for the achievements button.
		if (PersistenceData.Instance.SaveData.Terms) {
			BtnGooglePlayAchievments.SetActive(true);

			BtnGC.GetComponent<UI2DSprite>().leftAnchor.absolute += 19;
			BtnGC.GetComponent<UI2DSprite>().rightAnchor.absolute += 19;
		}
	}
	
	public void ClickHeadLeft()
	{
		saveOnClose = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<PlayerPreview>.Instance.Skin(true);
	}

	public void ClickHeadRight()
	{
		saveOnClose = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<PlayerPreview>.Instance.Skin(false);
	}

	public void ClickTShirtLeft()
	{
		saveOnClose = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<PlayerPreview>.Instance.TShirt(true);
	}

	public void ClickTShirtRight()
	{
		saveOnClose = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<PlayerPreview>.Instance.TShirt(false);
	}

	public void ClickShortsLeft()
	{
		saveOnClose = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<PlayerPreview>.Instance.Shorts(true);
	}

	public void ClickShortsRight()
	{
		saveOnClose = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<PlayerPreview>.Instance.Shorts(false);
	}
	
	public void ClickRandom()
	{
		saveOnClose = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<PlayerPreview>.Instance.Random();
	}

	public void ClickFB()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();

		// Without a Facebook session the disclaimer popup is shown first; Login is called here
		// only when a session is already open.
		if (!FB.IsLoggedIn){
			MonoBehaviourSingleton<PopupFBDisclaimer>.Instance.Show();
		}else{
			MonoBehaviourSingleton<FBLogic>.Instance.Login();
		}
	}
	
	public void ClickGC()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();

		// Without a connection and without Terms, the tap only plays the sound. With Terms it
		// connects and opens the leaderboard one second later through Invoke, and Close cancels
		// that call if the menu shuts first.
		if (!GooglePlayConnection.CheckState()) {
			if (PersistenceData.Instance.SaveData.Terms){
				SA_Singleton<GooglePlayConnection>.Instance.Connect ();
				Invoke("ShowLeaderBoards", 1f);
			}
		} else {
			SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById (Declaration.GC_LEADERBOARD_ID);
		}
	}

	public void ShowLeaderBoards()
	{
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(Declaration.GC_LEADERBOARD_ID);
	}

	/// <summary>
	/// Works like ClickGC, but opens the achievements screen instead of the leaderboard.
	/// </summary>
	public void ClickGP_Achievments(){
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		
		if (!GooglePlayConnection.CheckState()) {
			if (PersistenceData.Instance.SaveData.Terms){
				SA_Singleton<GooglePlayConnection>.Instance.Connect ();
				Invoke("ShowAchievements", 1f);
			}
		} else {
			SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
		}
	}
	
	public void ShowAchievements()
	{
		SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
	}
	
	public void ClickChallenge()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_CHALLENGE);
	}

	public void ClickSettings()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_SETTINGS);
	}

	public void ClickPlay()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_TOURNAMENT);
	}

	public void ClickShop()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_CHARACTER);
	}

	public void ClickMultiplayer()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_MULTIPLAYER);
	}

	public override void Open()
	{
		base.Open();		

		timerCheckCh = 0;

		// A new visit starts with nothing to save, so a stale flag can't cause a save on the next
		// Close.
		saveOnClose = false;

		RefreshMainMenu();
	}

	public void RefreshMainMenu()
	{
		MonoBehaviourSingleton<PlayerPreview>.Instance.RefreshAll();
		
		// Only turns the challenge button on. Turning it off is left to TipChallengeLogic, and
		// this also needs the challenge tip to have been seen already.
		if (MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournametsToChallange() && PersistenceData.Instance.SaveData.TipChallenge)
		{
			ChallengeOff.SetActive(false);
			BtnChallenge.gameObject.SetActive(true);
		}

		// A non-rewarded ad is asked for each time the menu refreshes while ads aren't unlocked.
		if (!PersistenceData.Instance.SaveData.AreAdsUnlocked())
		{
			MonoBehaviourSingleton<MenuLogic>.Instance.UpsightInt.ShowAdNotRewarded("surfacepoint_main_menu");
		}
		
		Upsight.recordMilestoneEvent("surfacepoint_main_menu", null);


		if (PersistenceData.Instance.SaveData.Terms) {

			// if the users is logged in... don't show the FB login option an the better is the main pause menu so you can logout from there
			BtnFB.SetActive(!FB.IsLoggedIn);
		}

		MonoBehaviourSingleton<MenuLogic>.Instance.MenuChallenge.UpdateNotify();

		// The challenge badge is hidden only when all three seasons are below the limit. One
		// season at or above the limit leaves it as it is.
		if (MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournamets(1) < Declaration.CHALLENGE_TOUR_LIMIT && MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournamets(2) < Declaration.CHALLENGE_TOUR_LIMIT && MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournamets(3) < Declaration.CHALLENGE_TOUR_LIMIT)
		{
			MonoBehaviourSingleton<MenuLogic>.Instance.MenuChallenge.ChallenegNotify.SetActive(false);
		}
	

		// With Terms, Play is 57 wide and shifted right to share the row with the multiplayer
		// button. Without Terms, the multiplayer button and its locked image are both hidden and
		// Play is 116 wide, near the centre.
		if (PersistenceData.Instance.SaveData.Terms) {
			BtnPlay.GetComponent<UIWidget>().SetDimensions(57, 19);
			BtnPlay.transform.localPosition = new Vector2(29.2f, -69.1f);

			if (MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournametsRanking() >= Declaration.RANKING_TOUR_LIMIT)
			{
				BtnMulti.gameObject.SetActive(true);
				MultiOff.SetActive(false);
			}
			else
			{
				BtnMulti.gameObject.SetActive(false);
				MultiOff.SetActive(true);
			}
		} else {
			BtnMulti.gameObject.SetActive (false);
			MultiOff.SetActive(false);
			BtnPlay.GetComponent<UIWidget>().SetDimensions(116, 19);
			BtnPlay.transform.localPosition = new Vector2(-0.6f, -69.1f);
		}


		// An invite unlock shows the multiplayer button even if the ranking count is below
		// RANKING_TOUR_LIMIT, overriding the locked state set above.
		if (PersistenceData.Instance.SaveData.Terms && PersistenceData.Instance.SaveData.multiUnlockInvite)
		{
			BtnMulti.gameObject.SetActive(true);
			MultiOff.SetActive(false);
		}
	}
	
	public override void Close()
	{
		base.Close();
		
		// The cloud write comes before the local save, and the flag is cleared so a second Close
		// saves nothing.
		if (saveOnClose)
		{
			MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_UPSIGHT);

			saveOnClose = false;
			PersistenceData.Instance.Save();
		}
		
		// Drops any pending ShowLeaderBoards or ShowAchievements call, so they can't open after
		// the menu has closed.
		CancelInvoke();
	}
	
	public void TipMultiplayerLogic()
	{
		// Does nothing unless this menu is open.
		if (!IsActive)
			return;
		
		if (MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournametsRanking() >= Declaration.RANKING_TOUR_LIMIT && !PersistenceData.Instance.SaveData.TipMultiplayer)
		{
			if(PersistenceData.Instance.SaveData.Terms){
				MonoBehaviourSingleton<TipMultiplayer>.Instance.Show();
			}
			// The seen flag is stored even without Terms, so the tip will not show later if Terms
			// changes.
			PersistenceData.Instance.SaveData.TipMultiplayer = true;
			PersistenceData.Instance.Save();
		}
	}

	public void TipChallengeLogic()
	{
		if (!IsActive)
			return;
		
		bool unlockOffer = false;
		
		// A managed bool read from Upsight; when false, the challenge tip stays hidden and the
		// button stays locked, even if tournaments are unlocked.
		unlockOffer = Upsight.getManagedBool("specialchallenge_enabled");

		if (MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournametsToChallange() && !PersistenceData.Instance.SaveData.TipChallenge && unlockOffer)
		{
			MonoBehaviourSingleton<TipChallenge>.Instance.Show();
			
			PersistenceData.Instance.SaveData.TipChallenge = true;
			PersistenceData.Instance.Save();
		}

		// Unlike the tip above, this runs on every call, so the button and its locked image follow
		// the unlock state both ways.
		if (MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournametsToChallange() && unlockOffer)
		{
			ChallengeOff.SetActive(false);
			BtnChallenge.gameObject.SetActive(true);
		}
		else
		{
			ChallengeOff.SetActive(true);
			BtnChallenge.gameObject.SetActive(false);
		}
	}
	
	public override void Update()
	{
		base.Update();
		
		if (IsActive && PersistenceData.Instance.SaveData.Terms) {
			// Checked each frame, so the Facebook button hides as soon as a login finishes while
			// the menu is open.
			BtnFB.SetActive(!FB.IsLoggedIn);
		}
		
		if (IsActive)
		{
			timerCheckCh += Time.deltaTime;
			
			if (timerCheckCh > 1)
			{
				// Subtracting 1 instead of zeroing keeps the remainder. For example, 1.03 becomes
				// 0.03, so the checks stay close to once per second.
				timerCheckCh--;
				MonoBehaviourSingleton<MenuLogic>.Instance.MenuChallenge.UpdateNotify();
				
				if (MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournamets(1) < Declaration.CHALLENGE_TOUR_LIMIT && MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournamets(2) < Declaration.CHALLENGE_TOUR_LIMIT && MonoBehaviourSingleton<TournamentLogic>.Instance.GetUnlockTournamets(3) < Declaration.CHALLENGE_TOUR_LIMIT)
				{
					MonoBehaviourSingleton<MenuLogic>.Instance.MenuChallenge.ChallenegNotify.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the active flag on a grid. Play is at the bottom, Random is above it, and above Random
	/// are two columns of Shorts, TShirt and Head. Key presses count only on the frame the key is
	/// released. The first active button found in each chain wins.
	/// </summary>
	private void mySwipeInput(InputController.SWIPE_DIR dir)
	{
		// Up from Random always goes to the left column. For example, four ups from Play reach
		// HeadLeft through Random, ShortsLeft and TShirtLeft.
		if (Input.GetKeyUp(KeyCode.UpArrow) || dir == InputController.SWIPE_DIR.SWIPE_UP)
		{
			if (BtnPlay.IsActive)
			{
				BtnRandom.SetActive(true);
				BtnPlay.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnRandom.IsActive)
			{
				BtnShortsLeft.SetActive(true);
				BtnRandom.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnShortsLeft.IsActive)
			{
				BtnTShirtLeft.SetActive(true);
				BtnShortsLeft.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnShortsRight.IsActive)
			{
				BtnTShirtRight.SetActive(true);
				BtnShortsRight.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnTShirtLeft.IsActive)
			{
				BtnHeadLeft.SetActive(true);
				BtnTShirtLeft.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnTShirtRight.IsActive)
			{
				BtnHeadRight.SetActive(true);
				BtnTShirtRight.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
		}
		else if (Input.GetKeyUp(KeyCode.DownArrow) || dir == InputController.SWIPE_DIR.SWIPE_DOWN)
		{
			// Down from either Shorts button goes back to Random. Down while Play is active
			// changes nothing.
			if (BtnRandom.IsActive)
			{
				BtnPlay.SetActive(true);
				BtnRandom.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnShortsLeft.IsActive)
			{
				BtnRandom.SetActive(true);
				BtnShortsLeft.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnShortsRight.IsActive)
			{
				BtnRandom.SetActive(true);
				BtnShortsRight.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnTShirtLeft.IsActive)
			{
				BtnShortsLeft.SetActive(true);
				BtnTShirtLeft.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnTShirtRight.IsActive)
			{
				BtnShortsRight.SetActive(true);
				BtnTShirtRight.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnHeadLeft.IsActive)
			{
				BtnTShirtLeft.SetActive(true);
				BtnHeadLeft.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnHeadRight.IsActive)
			{
				BtnTShirtRight.SetActive(true);
				BtnHeadRight.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
		}
		else if (Input.GetKeyUp(KeyCode.LeftArrow) || dir == InputController.SWIPE_DIR.SWIPE_LEFT)
		{
			// Left and right only swap columns within the same row; Play and Random are not in
			// either column, so these directions do nothing for them.
			if (BtnShortsRight.IsActive)
			{
				BtnShortsRight.SetActive(false);
				BtnShortsLeft.SetActive(true);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnTShirtRight.IsActive)
			{
				BtnTShirtRight.SetActive(false);
				BtnTShirtLeft.SetActive(true);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnHeadRight.IsActive)
			{
				BtnHeadRight.SetActive(false);
				BtnHeadLeft.SetActive(true);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
		}
		else if (Input.GetKeyUp(KeyCode.RightArrow) || dir == InputController.SWIPE_DIR.SWIPE_RIGHT)
		{
			if (BtnShortsLeft.IsActive)
			{
				BtnShortsRight.SetActive(true);
				BtnShortsLeft.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnTShirtLeft.IsActive)
			{
				BtnTShirtRight.SetActive(true);
				BtnTShirtLeft.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
			else if (BtnHeadLeft.IsActive)
			{
				BtnHeadRight.SetActive(true);
				BtnHeadLeft.SetActive(false);
				
				MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
			}
		}
	}
	
	public override void InputSwipe(InputController.SWIPE_DIR dir)
	{
		base.InputSwipe(dir);
		
		mySwipeInput(dir);
	}
	
	/// <summary>
	/// Only Play and Random are fired by Click. For the other grid buttons, the tap sound still
	/// plays but no action runs.
	/// </summary>
	public override void Click()
	{
		base.Click();
		
		if (BtnPlay.IsActive)
		{
			EventDelegate.Execute(BtnPlay.onClick);
		}
		else if (BtnRandom.IsActive)
		{
			EventDelegate.Execute(BtnRandom.onClick);
		}
		
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
	}
}
