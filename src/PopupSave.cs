/*
 * Offers a choice between going on to play and saving through a rewarded ad, using the menu table
 * and ad calls reached through MenuLogic. Start hides the panel. Show resets the tournament
 * SaveRemCnt to 0, arms btnTouch and makes the hardware back button act as Play. Close removes
 * that listener.
 */
using UnityEngine;

public class PopupSave : MonoBehaviour
{
    public PadButton BtnPlay;

    public PadButton BtnSave;

    /// <summary>
    /// Gate for the click handlers. Show sets it, and ClickPlay and OnTournamentSavePopup clear it,
    /// so a second Play tap or back press after the first is ignored.
    /// </summary>
    private bool btnTouch;

    private void Start()
    {
        transform.localPosition = Declaration.TRASH;
        gameObject.SetActive(false);
    }

    public void Show()
    {
        btnTouch = true;
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        PersistenceData.Instance.SaveData.TournamentsData.SaveRemCnt = 0;
        HardwareButtonService.AddListener(ClickPlay);
    }

    public void Close()
    {
        HardwareButtonService.RemoveListener(ClickPlay);
        transform.localPosition = Declaration.TRASH;
        gameObject.SetActive(false);
    }

    public void ClickSave()
    {
        if (!btnTouch)
            return;
        MonoBehaviourSingleton<MenuLogic>.Instance.UpsightInt.ShowAdRewardedAutoSave();
        Close();
    }

    public void ClickPlay()
    {
        if (!btnTouch)
            return;
        btnTouch = false;
        MonoBehaviourSingleton<MenuLogic>.Instance.MenuTable.ClickPlay();
        Close();
    }

    private void OnTournamentSavePopup()
    {
        btnTouch = false;
        MonoBehaviourSingleton<MenuLogic>.Instance.MenuTable.OnTournamentSavePopup();
        MonoBehaviourSingleton<MenuLogic>.Instance.MenuTable.ClickPlay();
    }
}
