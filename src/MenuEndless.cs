/*
 * Endless-mode leaderboard menu. refresh builds score entries from Google Play friend scores when
 * SaveData.Terms is false, and from Facebook friends otherwise. It adds the local player, sorts
 * the entries and writes them into pooled PlayerEndless rows under Grid, then lays out the scroll
 * view for that source. Open, the Facebook login event and FBFriendsForceRefresh all lead into
 * refresh. For a logged-in Facebook user with enough friends, Update runs a countdown and calls
 * FBLogic.CheckWinFBOpen when it reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using System;
public class MenuEndless : MenuBase {
	public UIScrollView ScrollView;
	public UIGrid Grid;
	public UILabel TxtScore;
	public GameObject Slider;
	public GameObject FBInfo;
	public GameObject BtnFBInvite;
	public TimerBeh Timer;
	/// <summary>
	/// Row pool: index 0 is PlayerPrefab's own component, followed by the copies made in Awake and
	/// any rows refresh adds.
	/// </summary>
	private List<PlayerEndless> playersArry = new List<PlayerEndless>();
	public PadButton BtnPlay;
	public PadButton BtnExit;
	public PadButton BtnGC;
	public PadButton BtnFBAddFriends;
	public GameObject PlayerPrefab;
	/// <summary>
	/// Non-null only between ClickPlay and the fade callback, which blocks a second start during
	/// that window.
	/// </summary>
	private Tournament toGoTour;
	private bool updateTime = false;
	/// <summary>
	/// Seconds left until next Monday 00:00 local time; Update counts it down.
	/// </summary>
	private double fbOpenEnd = 0.0;
	/// <summary>
	/// Seconds until the timer label is next redrawn.
	/// </summary>
	private double fbOpenStep = 0.0;
	/// <summary>
	/// Scroll view parent position and panel size for the Google Play layout; the Facebook pair
	/// below sits higher and is shorter.
	/// </summary>
	private Vector3 scrollPosGC = new Vector3(-4.3f,-14.5f,0f);
	private Vector2 scrollSizeGC = new Vector2(116.39f,153.0f);
	private Vector3 scrollPosFB = new Vector3(-4.3f,9.4f,0f);
	private Vector2 scrollSizeFB = new Vector2(116.39f,102.4f);
	
	public override void Awake (){
		base.Awake ();
		transform.localPosition=new Vector3(0,0,0);
		playersArry.Add(this.PlayerPrefab.GetComponent<PlayerEndless>());
		// Thirty extra rows are built up front, so refresh only instantiates when a list is longer
		// than the pool.
		for(int i =0;i<30;i++){
			GameObject go = Instantiate(PlayerPrefab);
			PlayerEndless pm = go.GetComponent<PlayerEndless>();
			playersArry.Add(pm);
			go.transform.parent=Grid.transform;
			go.transform.localScale = new Vector3(1,1,1);
		}
		MonoBehaviourSingleton<FBLogic>.Instance.OnFBLogin+=onFBLogin;
		this.FBInfo.SetActive(false);
		BtnFBInvite.SetActive(false);
		Timer.gameObject.SetActive(false);
	}
	
	public override void Open ()
	{
		base.Open ();
		this.TxtScore.text=Localization.Get("KEY_SCORE")+" "+MonoBehaviourSingleton<MindBeh>.Instance.GetEndlessScore();
		refresh();
		
		// Terms being false selects the Google Play list, and only then is GCManager.ResetLogic
		// called.
		if(!PersistenceData.Instance.SaveData.Terms){
			MonoBehaviourSingleton<GCManager>.Instance.ResetLogic();
		}
		HardwareButtonService.AddListener(ClickExit);
	}

	public void ClickGC(){
		// A paused game (timeScale 0) is resumed before the button acts; the other click handlers
		// do the same.
		if(Time.timeScale==0.0f){
			Time.timeScale=1.0f;
		}

		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		// When not connected, a connect is tried only if Terms is set, and the leaderboard is
		// shown one second later through Invoke by method name. With Terms unset, the tap only
		// plays a sound.
		if(!GooglePlayConnection.CheckState()){
			if(PersistenceData.Instance.SaveData.Terms){
				SA_Singleton<GooglePlayConnection>.Instance.Connect();
				Invoke("ShowLeaderBoards",1.0f);
			}
		}else{
			SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(Declaration.GC_LEADERBOARD_ID);
		}
	}
	
	public void ShowLeaderBoards(){
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(Declaration.GC_LEADERBOARD_ID);
	}
	
	
	
	public void ClickExit(){
		if(Time.timeScale==0.0f){
			Time.timeScale=1.0f;
		}

		HardwareButtonService.RemoveListener(ClickExit);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_MAIN);
	}
	
	public void ClickPlay(){
		if(Time.timeScale==0.0f){
			Time.timeScale=1.0f;
		}

		// A logged-in Facebook user without publish permission is asked for it first, and this tap
		// does nothing more.
		if(FB.IsLoggedIn && !MonoBehaviourSingleton<FBLogic>.Instance.PublishActions){
			MonoBehaviourSingleton<FBLogic>.Instance.LoginScorePermission();
			return;
		}
		
		if(toGoTour!=null){
			return;
		}
		
		HardwareButtonService.RemoveListener(ClickExit);
		
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		// The shared endless tournament is prepared and saved as LastTournament before the fade
		// starts.
		toGoTour = MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Endless;
		toGoTour.MakeEndless();
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.LastTournament=toGoTour;
		PersistenceData.Instance.Save();
		MenuLogic.Fade.FadeOut(afterGoToTournament,Color.black,10.0f);
	}
	
	/// <summary>
	/// Runs when the fade-out ends. It enters gameplay, fades back in and starts the stored
	/// tournament, then clears toGoTour so ClickPlay can start again.
	/// </summary>
	private void afterGoToTournament(){
		MenuLogic.GoToGamePlay();
		MenuLogic.Fade.FadeIn(null,Color.black,10.0f);
		MenuLogic.GameLogic.StartTournament(toGoTour);
		toGoTour=null;
		MenuLogic.CloseMenu();
	}
	
	private void onFBLogin(){
		if(this.IsActive){
			refresh();
		}
	}
	
	public void FBFriendsForceRefresh(){
		if(!IsActive){
			return;
		}
		
		refresh();
	}
	
	private void refresh(){
		bool gc = (!PersistenceData.Instance.SaveData.Terms);
		
		long gc_player_score = 0;
		this.Timer.gameObject.SetActive(false);
		
		List<PlayerInfo> playInfo = new List<PlayerInfo>();
		if(gc){
			this.FBInfo.SetActive(false);
			this.BtnFBInvite.SetActive(false);
			BtnFBAddFriends.gameObject.SetActive(false);
			for(int i =0;i<MonoBehaviourSingleton<GCManager>.Instance.FriendScore.Count;i++){
				GooglePlayerTemplate tpl = MonoBehaviourSingleton<GCManager>.Instance.FriendScore[i];
				// While connected, the local player's own FriendScore entry is not listed as a
				// friend; only its score is kept, for the single player entry added below.
				if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED && MonoBehaviourSingleton<GCManager>.Instance.FriendScore[i].playerId.Equals(SA_Singleton<GooglePlayManager>.Instance.player.playerId)){
					gc_player_score=tpl.Score;
				}else{
					playInfo.Add(new PlayerInfo(tpl.playerId,tpl.name,tpl.Score,false,PlayerInfo.TYPE.T_GC));
				}
			}
			
			if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
				// A higher Google Play score overwrites and saves the local EndlessScore; a lower
				// one is ignored.
				if(gc_player_score>PersistenceData.Instance.SaveData.EndlessScore){
					PersistenceData.Instance.SaveData.EndlessScore=(int)gc_player_score;
					PersistenceData.Instance.Save();
				}
					
				playInfo.Add(new PlayerInfo(SA_Singleton<GooglePlayManager>.Instance.player.playerId,SA_Singleton<GooglePlayManager>.Instance.player.name,PersistenceData.Instance.SaveData.EndlessScore,true,PlayerInfo.TYPE.T_GC));
			}else{
				// Without a connection, the player entry uses id "-1" with the saved name and
				// score.
				playInfo.Add(new PlayerInfo("-1",PersistenceData.Instance.SaveData.Name,PersistenceData.Instance.SaveData.EndlessScore,true,PlayerInfo.TYPE.T_GC));
			}
		}else{
			for(int i =0;i<MonoBehaviourSingleton<FBLogic>.Instance.FriendsArry.Count;i++){
				playInfo.Add(new PlayerInfo(MonoBehaviourSingleton<FBLogic>.Instance.FriendsArry[i].Id,MonoBehaviourSingleton<FBLogic>.Instance.FriendsArry[i].Name,MonoBehaviourSingleton<FBLogic>.Instance.FriendsArry[i].Score,false,PlayerInfo.TYPE.T_FB));
			}
			if(!FB.IsLoggedIn){
				this.BtnFBAddFriends.gameObject.SetActive(false);
				this.FBInfo.SetActive(true);
				this.BtnFBInvite.SetActive(false);
				this.Slider.SetActive(false);
				playInfo.Add(new PlayerInfo("-1",PersistenceData.Instance.SaveData.Name,PersistenceData.Instance.SaveData.EndlessScore,true,PlayerInfo.TYPE.T_FB));
			}else{
				this.FBInfo.SetActive(false);
				this.BtnFBAddFriends.gameObject.SetActive(true);
				playInfo.Add(new PlayerInfo(MonoBehaviourSingleton<FBLogic>.Instance.UserId,MonoBehaviourSingleton<FBLogic>.Instance.UserName,MonoBehaviourSingleton<FBLogic>.Instance.UserScore,true,PlayerInfo.TYPE.T_FB));
				// With fewer friends than FB_MIN_FRIENDS_TO_CHALLENGE, the invite button is shown.
				// Otherwise the countdown is shown and started, NotifyFBChallenge is set and
				// SchedulDays is called.
				bool showBtnInviteFB = (MonoBehaviourSingleton<FBLogic>.Instance.FriendsArry.Count < Declaration.FB_MIN_FRIENDS_TO_CHALLENGE);
				this.BtnFBInvite.SetActive(showBtnInviteFB);
				this.Slider.SetActive(true);
				Timer.Show(!showBtnInviteFB);
				Timer.gameObject.SetActive(!showBtnInviteFB);
				updateTime=!showBtnInviteFB;
				if(updateTime){
					calculateFBOpenTime();
					Timer.UpdateTimer(fbOpenEnd);
				}
				
				if(!showBtnInviteFB){
					PersistenceData.Instance.SaveData.NotifyFBChallenge=true;
					MonoBehaviourSingleton<LocalPushNotify>.Instance.SchedulDays();
				}
				MonoBehaviourSingleton<FBLogic>.Instance.ResetLogic();
			}
		}
		
		
		PlayerInfo[] sortedPlayInfo = playInfo.ToArray();
		// Sorts ascending by score, and on a tie the local player's entry sorts after the others
		// because false compares below true. Rows are filled from the end, so scores Friend 50,
		// Player 50, Friend 30 sort as F30, F50, P50. They display as rank 1 Player, 2 Friend 50,
		// 3 Friend 30.
		System.Array.Sort(sortedPlayInfo,
		delegate(PlayerInfo user1, PlayerInfo user2) 
		{ 
			if(user1.Score == user2.Score){
				if(user1.IsPlayer || user2.IsPlayer){
					return user1.IsPlayer.CompareTo( user2.IsPlayer);
				}
			} 
			return user1.Score.CompareTo(user2.Score);
		});
		
		// All rows are hidden first, so rows left from a longer earlier list do not stay visible.
		for(int i =0;i<playersArry.Count;i++){
			playersArry[i].gameObject.SetActive(false);
		}
		
		// The pool grows by a new row only when there are more entries than rows.
		for(int i=0;i<playInfo.Count;i++){
			PlayerEndless pm = i < playersArry.Count ? playersArry[i] : Instantiate(PlayerPrefab).GetComponent<PlayerEndless>();
			pm.gameObject.SetActive(true);
			if(i == playersArry.Count)
				playersArry.Add(pm);
			pm.transform.parent=Grid.transform;
			pm.transform.localScale = new Vector3(1,1,1);
		}
		
		// right_index walks the sorted array from highest to lowest score, while i + 1 is the rank
		// shown.
		int right_index = sortedPlayInfo.Length-1;
		for(int i=0;i<sortedPlayInfo.Length;i++){
			PlayerEndless pm = playersArry[i];
			pm.Init(sortedPlayInfo[right_index].Id,i+1,sortedPlayInfo[right_index].Name,(int)sortedPlayInfo[right_index].Score,sortedPlayInfo[right_index].IsPlayer,sortedPlayInfo[right_index].Type==PlayerInfo.TYPE.T_GC);
			right_index--;
		}
		
		if(gc){
			this.Slider.transform.localPosition = new Vector3(51.47f,-5.7f,0f);
			this.Slider.GetComponent<SliderResize>().ResizeGC();
			// With six or fewer Google Play entries (four for Facebook), the slider is hidden and
			// the scroll view's parent is moved to x 0.
			if(playInfo.Count<=6){
				if(this.Slider.activeSelf){
					this.Slider.SetActive(false);
				}
				Vector3 pos = this.scrollPosGC;
				pos.x=0;
				this.ScrollView.transform.parent.localPosition=pos;
			}else{
				this.ScrollView.transform.parent.localPosition=this.scrollPosGC;
			}
			this.ScrollView.panel.SetRect(0,0,this.scrollSizeGC.x,this.scrollSizeGC.y);
		}else{
			this.Slider.transform.localPosition = new Vector3(51.47f,17.0f,0f);
			this.Slider.GetComponent<SliderResize>().ResizeFB();
			if(playInfo.Count<=4){
				if(this.Slider.activeSelf){
					this.Slider.SetActive(false);
				}
				Vector3 pos = this.scrollPosFB;
				pos.x=0;
				this.ScrollView.transform.parent.localPosition=pos;
			}else{
				this.ScrollView.transform.parent.localPosition=this.scrollPosFB;
			}
			this.ScrollView.panel.SetRect(0,0,this.scrollSizeFB.x,this.scrollSizeFB.y);
		}
		// Rows are laid out again after their activation changes, and then the scroll position is
		// reset.
		this.Grid.Reposition();
		this.ScrollView.ResetPosition();
	}
	
	
	protected void HandleResult(IResult result) {
	}
	
	private void OnAdWatchedForce(){
		
	}
	
	public void ClickFB(){
		if(Time.timeScale==0.0f){
			Time.timeScale=1.0f;
		}
		
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		if(!Facebook.Unity.FB.IsLoggedIn){
			MonoBehaviourSingleton<PopupFBDisclaimer>.Instance.Show();
		}else{
			MonoBehaviourSingleton<FBLogic>.Instance.Login();
		}
	}
	
	public void ClickFBInvite(){
		if(Time.timeScale==0.0f){
			Time.timeScale=1.0f;
		}

		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		FB.Mobile.AppInvite(
		new Uri("https://fb.me/YOUR_APP_LINK_ID"), 
		new Uri("http://images.example/tennis/fb_invite.png"), 
		HandleResult);
	}
	
	
	public override void Update(){
		base.Update();
		
		// Both counters drop by frame time. Adding 0.25 to the step, rather than setting it, keeps
		// label redraws at four per second on average when a frame overshoots.
		if(IsActive && updateTime){
			this.fbOpenStep-=Time.deltaTime;
			this.fbOpenEnd-=Time.deltaTime;
			if(this.fbOpenStep<=0){
				this.fbOpenStep+=0.25d;
				Timer.UpdateTimer(this.fbOpenEnd);
			}
			
			
			// The countdown stops here until refresh starts it again, so CheckWinFBOpen runs once
			// per countdown.
			if(this.fbOpenEnd<=0){
				this.updateTime=false;
				MonoBehaviourSingleton<FBLogic>.Instance.CheckWinFBOpen();
			}
		}
	}
	
	/// <summary>
	/// Recomputes the remaining time from the clock on pause and resume, because Update does not
	/// run while the app is paused.
	/// </summary>
	void OnApplicationPause(bool pause){
		calculateFBOpenTime();
	}
	
	/// <summary>
	/// Sets fbOpenEnd to the seconds until next Monday 00:00 local time. Days map Monday to 0
	/// through Sunday to 6, so time into the week is today's elapsed seconds plus 86400 for each
	/// earlier day. Example: Wednesday 12:00 gives 604800 - (43200 + 172800) = 388800, which is 4.5
	/// days.
	/// </summary>
	private void calculateFBOpenTime(){
		int dayOfTheWeek = 0;
		if(System.DateTime.Now.DayOfWeek==System.DayOfWeek.Monday){
			dayOfTheWeek=0;
		}else if(System.DateTime.Now.DayOfWeek==System.DayOfWeek.Tuesday){
			dayOfTheWeek=1;
		}else if(System.DateTime.Now.DayOfWeek==System.DayOfWeek.Wednesday){
			dayOfTheWeek=2;
		}else if(System.DateTime.Now.DayOfWeek==System.DayOfWeek.Thursday){
			dayOfTheWeek=3;
		}else if(System.DateTime.Now.DayOfWeek==System.DayOfWeek.Friday){
			dayOfTheWeek=4;
		}else if(System.DateTime.Now.DayOfWeek==System.DayOfWeek.Saturday){
			dayOfTheWeek=5;
		}else if(System.DateTime.Now.DayOfWeek==System.DayOfWeek.Sunday){
			dayOfTheWeek=6;
		}
		this.fbOpenEnd = (86400*7)-((System.DateTime.Now-System.DateTime.Today).TotalSeconds+(86400*dayOfTheWeek));
	}
	
	/// <summary>
	/// Returns the last computed or counted-down value, which can be zero or below once the
	/// countdown has ended.
	/// </summary>
	public double GetTimeToFacebook(){
		return this.fbOpenEnd;
	}
	
	public void ForceResetGMS(){
		ASingleton<GMSLogic>.Instance.UpSightIng.GetAdController().ResetGoogleGMS();
	}
	
	/// <summary>
	/// One leaderboard entry before sorting; Type records whether it came from Google Play or
	/// Facebook.
	/// </summary>
	private class PlayerInfo{
		public string Name;
		public long Score;
		public bool IsPlayer;
		public string Id;
		public TYPE Type;
		
		public enum TYPE{
			T_GC,
			T_FB
		}
		
		public PlayerInfo(string id, string name, long score, bool isPlayer, TYPE type){
			Name=name;
			Score=score;
			IsPlayer=isPlayer;
			Id=id;
			Type=type;
		}
		
		
	}
}
