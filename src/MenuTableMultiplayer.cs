/*
 * Two entry points fill one screen. Open shows the ranked ladder position from T_Multi, and
 * OpenWithFriend shows the friend tally from ServerMultiLogic; both then call refreshOpponent and
 * add a back-button listener, which Close removes. Ranked-only and friendly-only buttons check the
 * friend flag themselves. The rewarded-ad save has two steps: ClickSave sets savePending from the
 * ad call, and OnAdRewardedEvent applies the save only while it is still pending, so Close also
 * cancels a reward that arrives later.
 */
using UnityEngine;

/// <summary>
/// Shown after every multiplayer match. Ranked: the multiplayer cup ladder, the next search and a save
/// by rewarded ad. Friendly: the tally against this friend and a rematch. Open and OpenWithFriend may
/// run while already open.
/// </summary>
public class MenuTableMultiplayer : MenuBase
{
	public UILabel TxtTable;
	public UILabel TxtOpponent;

	private bool friend;
	private bool opponentReady;
	private bool savePending;

	public override void Awake()
	{
		base.Awake();
		transform.localPosition = new Vector3(0, 0, 0);
	}

	public override void Open()
	{
		base.Open();
		friend = false;
		Tournament t = PersistenceData.Instance.SaveData.TournamentsData.T_Multi;
		// CurrPlayerNum is zero-based, so with CurrPlayerNum 2 and the five ladder players the
		// label reads 3/5.
		TxtTable.text = (t.CurrPlayerNum + 1) + "/" + t.PlayerArr.Count;
		refreshOpponent();
		HardwareButtonService.AddListener(ClickExit);
	}

	public void OpenWithFriend(bool win)
	{
		base.Open();
		friend = true;
		ServerMultiLogic sm = MonoBehaviourSingleton<ServerMultiLogic>.Instance;
		ScoreRecord sr = sm.GetScore(sm.GetOpponentId());
		// With no recorded score against this opponent, the tally shows 0 - 0.
		TxtTable.text = sr == null ? "0 - 0" : sr.Me + " - " + sr.Opponent;
		refreshOpponent();
		HardwareButtonService.AddListener(ClickExit);
	}

	public override void Close()
	{
		base.Close();
		savePending = false;
		// Reset so the next visit starts without an old rematch request on the label.
		opponentReady = false;
		HardwareButtonService.RemoveListener(ClickExit);
	}

	public void OpponentReady(bool ready)
	{
		opponentReady = ready;
		// While closed, only the flag is stored, and the next Open or OpenWithFriend shows it
		// through refreshOpponent.
		if (IsActive)
			refreshOpponent();
	}

	public void ClickNext()
	{
		if (friend)
			return;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_MULTIPLAYER);
	}

	public void ClickRematch()
	{
		// Ignored on ranked matches and while IsSendToPlayerOpponent reports true; after Rematch
		// the label is refreshed so it can show the waiting state.
		if (!friend || MonoBehaviourSingleton<ServerMultiLogic>.Instance.IsSendToPlayerOpponent())
			return;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<ServerMultiLogic>.Instance.Rematch();
		refreshOpponent();
	}

	public void ClickSave()
	{
		if (friend || savePending || !PersistenceData.Instance.SaveData.TournamentsData.T_Multi.CanShowSaveDialog())
			return;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		// savePending keeps the ad call's result, so a false result leaves the button usable
		// again.
		savePending = MenuLogic.UpsightInt.ShowAdRewardedMultiSave();
	}

	public void OnAdRewardedEvent(AdControllerReward reward)
	{
		if (!savePending)
			return;
		savePending = false;
		PersistenceData.Instance.SaveData.TournamentsData.T_Multi.SaveByAdMulti();
		PersistenceData.Instance.Save();
	}

	public void ClickExit()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		// Only friendly visits call Disconnect before returning to the main menu.
		if (friend)
			MonoBehaviourSingleton<ServerMultiLogic>.Instance.Disconnect();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_MAIN);
	}

	private void refreshOpponent()
	{
		string name = MonoBehaviourSingleton<ServerMultiLogic>.Instance.OpponentInfo.Name;
		// On a friendly visit, the opponent's request comes first, then our own pending one,
		// otherwise just the name; e.g. the name plus " waiting" when we asked and they have not.
		if (!friend)
			TxtOpponent.text = name;
		else
			TxtOpponent.text = name + (opponentReady ? " wants a rematch" : MonoBehaviourSingleton<ServerMultiLogic>.Instance.IsSendToPlayerOpponent() ? " waiting" : "");
	}
}
