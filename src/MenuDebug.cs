/*
 * Debug panel that edits saved progress and test flags. Each unlock or toggle button changes data
 * held by PersistenceData or the TournamentLogic singleton, then calls Save so the change is
 * written out. The public static flags are shared by every instance, and refreshTxt shows their
 * state on the two button labels. Show opens the panel only for a logged-in Facebook user whose id
 * is in a fixed list. Awake starts the panel hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuDebug : MonoBehaviour {
	public Text TxtBtnPlayMode;
	public Text TxtBtnChallengeMode;
	/// <summary>
	/// Together with PLAYSELF_LOWSCORE this encodes three play modes; ClickPlayMode never leaves
	/// both flags true.
	/// </summary>
	public static bool PLAYSELF = false;
	public static bool PLAYSELF_LOWSCORE = false;
	public static bool CHALLENGE_TIME = false;
	
	void Awake () {
		gameObject.SetActive(false);
		// Only the two play-mode flags are cleared here; CHALLENGE_TIME keeps whatever value it
		// already had.
		PLAYSELF=false;
		PLAYSELF_LOWSCORE=false;
	}

	public void ClickUnlockAllCharacters(){
		// Skins from index 8 up to, but not including, the value GetAllCharacters returns are set
		// to 1. Lower indices are left unchanged, and a value of 8 or less changes nothing.
		int end = PersistenceData.Instance.SaveData.GetAllCharacters();

		for(int i = 8; i<end;i++){
			PersistenceData.Instance.SaveData.SkinTab[i]=1;
		}
		PersistenceData.Instance.Save();
	}

	/// <summary>
	/// Indexes TourArr directly, so it needs at least four entries; ClickEnableChallenge goes one
	/// step further and needs five.
	/// </summary>
	public void ClickEnableRanking(){
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[0].ForceUnLocked();
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[1].ForceUnLocked();
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[2].ForceUnLocked();
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[3].ForceHalfUnLocked();
		PersistenceData.Instance.Save();
	}
	public void ClickEnableChallenge(){
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[0].ForceUnLocked();
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[1].ForceUnLocked();
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[2].ForceUnLocked();
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[3].ForceUnLocked();
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[4].ForceHalfUnLocked();
		PersistenceData.Instance.SaveData.TipChallenge=true;
		PersistenceData.Instance.Save();
	}

	/// <summary>
	/// Advances TourArr one step. The first entry with Status T_LOCKED is force-unlocked, the next
	/// entry (if there is one) is half-unlocked, and the loop stops. Example: with indices 2 and 3
	/// of four locked, 2 becomes unlocked and 3 half-unlocked. If nothing is locked, only the save
	/// runs.
	/// </summary>
	public void ClickEnableSeason1(){
		
		for(int i =0 ;i<MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr.Count;i++){
			if(MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[i].Status==Tournament.T_LOCKED){
				MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[i].ForceUnLocked();
				if(i+1<MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr.Count){
					MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[i+1].ForceHalfUnLocked();
				}

				break;
			}
		}
		PersistenceData.Instance.Save();
	}

	/// <summary>
	/// Same one-step advance as ClickEnableSeason1, applied to TourWeatherArr.
	/// </summary>
	public void ClickEnableSeason2(){
		
		for(int i =0 ;i<MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourWeatherArr.Count;i++){
			if(MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourWeatherArr[i].Status==Tournament.T_LOCKED){
				MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourWeatherArr[i].ForceUnLocked();
				
				if(i+1<MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourWeatherArr.Count){
					MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourWeatherArr[i+1].ForceHalfUnLocked();
				}
				
				break;
			}
		}
		PersistenceData.Instance.Save();
	}

	/// <summary>
	/// Same one-step advance as ClickEnableSeason1, applied to TourUSAArr.
	/// </summary>
	public void ClickEnableSeason3(){
		for(int i =0 ;i<MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourUSAArr.Count;i++){
			if(MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourUSAArr[i].Status==Tournament.T_LOCKED){
				MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourUSAArr[i].ForceUnLocked();
				
				if(i+1<MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourUSAArr.Count){
					MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourUSAArr[i+1].ForceHalfUnLocked();
				}
				
				break;
			}
		}
		PersistenceData.Instance.Save();
	}

	public void ClickToggleNoAds(){
		PersistenceData.Instance.SaveData.Ads=!PersistenceData.Instance.SaveData.Ads;
		PersistenceData.Instance.Save();
	}

	/// <summary>
	/// Every tournament in all three lists is fully unlocked; no entry is left half-unlocked.
	/// </summary>
	public void ClickEnableAllTour(){
		for(int i =0 ;i<MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr.Count;i++){
			MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourArr[i].ForceUnLocked();
		}
		for(int i =0 ;i<MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourWeatherArr.Count;i++){
			MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourWeatherArr[i].ForceUnLocked();
		}
		for(int i =0 ;i<MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourUSAArr.Count;i++){
			MonoBehaviourSingleton<TournamentLogic>.Instance.Data.TourUSAArr[i].ForceUnLocked();
		}
		
		PersistenceData.Instance.Save();
	}

	public void ClickResetCloud(){
		MonoBehaviourSingleton<Cloud>.Instance.ResetCloud();
	}
	
	/// <summary>
	/// Switching on also calls ForceQuickTime on the saved challenge data; switching off only
	/// clears the flag.
	/// </summary>
	public void ClickChallenge(){
		if(CHALLENGE_TIME){
			CHALLENGE_TIME=false;
		}else{
			CHALLENGE_TIME=true;
			PersistenceData.Instance.SaveData.ChallengeData.ForceQuickTime();
		}
		refreshTxt();
	}
	
	/// <summary>
	/// Cycles Normal, then Self, then Self Low, then back to Normal. GameLogic.PlaySelf is true in
	/// both self modes.
	/// </summary>
	public void ClickPlayMode(){
		if(!PLAYSELF && !PLAYSELF_LOWSCORE){
			PLAYSELF=true;
			PLAYSELF_LOWSCORE=false;
			MonoBehaviourSingleton<MenuLogic>.Instance.GameLogic.PlaySelf=true;
		}else if(PLAYSELF){
			PLAYSELF=false;
			PLAYSELF_LOWSCORE=true;
			MonoBehaviourSingleton<MenuLogic>.Instance.GameLogic.PlaySelf=true;
		}else if(PLAYSELF_LOWSCORE){
			PLAYSELF=false;
			PLAYSELF_LOWSCORE=false;
			MonoBehaviourSingleton<MenuLogic>.Instance.GameLogic.PlaySelf=false;
		}
		refreshTxt();
	}
	
	public void Show(){
		if(canBeAvailable()){
			gameObject.SetActive(true);
			refreshTxt();
		}
	}
	
	public void Hide(){
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Low-score is tested before plain self-play, so if both flags were ever set the label would
	/// read Self Low.
	/// </summary>
	private void refreshTxt(){
		if(!PLAYSELF && !PLAYSELF_LOWSCORE){
			TxtBtnPlayMode.text="PlayMode: Normal";
		}else if(PLAYSELF_LOWSCORE){
			TxtBtnPlayMode.text="PlayMode: Self Low";
		}else if(PLAYSELF){
			TxtBtnPlayMode.text="PlayMode: Self";
		}
		if(!CHALLENGE_TIME){
			this.TxtBtnChallengeMode.text="Challenge: Normal";
		}else{
			this.TxtBtnChallengeMode.text="Challenge: Quick";
		}
	}
	
	
	
	/// <summary>
	/// Needs a Facebook login, then compares FBLogic's user id against ten fixed ids by exact
	/// string match.
	/// </summary>
	private bool canBeAvailable(){
		if(!Facebook.Unity.FB.IsLoggedIn){
			return false;
		}
		string uid = MonoBehaviourSingleton<FBLogic>.Instance.UserId;
		return  uid.Equals("100000000000001") || 
				uid.Equals("100000000000002") || 
				uid.Equals("100000000000003") || 
				uid.Equals("100000000000004") || 
				uid.Equals("100000000000005") || 
				uid.Equals("100000000000006") ||
				uid.Equals("100000000000007") ||
				uid.Equals("100000000000008") ||
				uid.Equals("100000000000009") ||
				uid.Equals("100000000000010");
	}
}
