/*
 * Shows the rate-the-app prompt and records the player's answer. Show places the panel at the
 * origin, counts the display in local save data and in an Upsight user attribute, fills the text
 * for the current language, and makes the hardware back button act as ClickLater. Each of the
 * three answer handlers removes that listener, stores a RateUs code, saves, plays a tap, parks the
 * panel at Declaration.TRASH, logs the choice and writes the C_UPSIGHT cloud key.
 */
using UnityEngine;

public class PopupRateUs : MonoBehaviourSingleton<PopupRateUs>
{
    public PadButton BtnNo;

    public PadButton BtnLater;

    public PadButton BtnYes;

    public UILabel Txt;

    private void Start()
    {
    }

    public void Close()
    {
        transform.localPosition = Declaration.TRASH;
        gameObject.SetActive(false);
    }

    public void Show()
    {
        PersistenceData.Instance.SaveData.UserRateusShown++;
        Upsight.setUserAttributeBool("social_rateapp_used", true);
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        // The language is checked against twelve Declaration constants in turn, and the first
        // match picks the managed string whose key ends in that language's suffix. If none
        // matches, Txt keeps whatever text it already held.
        if (Localization.language.Equals(Declaration.LANGUAGE_ENGLISH))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_en");
        else if (Localization.language.Equals(Declaration.LANGUAGE_POLISH))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_pl");
        else if (Localization.language.Equals(Declaration.LANGUAGE_FRENCH))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_fr");
        else if (Localization.language.Equals(Declaration.LANGUAGE_GERMAN))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_de");
        else if (Localization.language.Equals(Declaration.LANGUAGE_ITALIANO))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_it");
        else if (Localization.language.Equals(Declaration.LANGUAGE_SPANISH))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_es");
        else if (Localization.language.Equals(Declaration.LANGUAGE_PORTUGAL))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_pt");
        else if (Localization.language.Equals(Declaration.LANGUAGE_JAPAN))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_ja");
        else if (Localization.language.Equals(Declaration.LANGUAGE_CHINESE_S))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_zh-Hans");
        else if (Localization.language.Equals(Declaration.LANGUAGE_CHINESE_T))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_zh-Hant");
        else if (Localization.language.Equals(Declaration.LANGUAGE_KOREAN))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_ko");
        else if (Localization.language.Equals(Declaration.LANGUAGE_RUSSIAN))
            Txt.text = Upsight.getManagedString("text_to_be_displayed_feature_rateapp_ru");

        // Reads the remote display counter and writes it back plus one, so the attribute counts
        // every Show call alongside the local UserRateusShown count.
        int value = Upsight.getUserAttributeInt("gameplay_rateus_displayed");
        Upsight.setUserAttributeInt("gameplay_rateus_displayed", value + 1);
        // Until an answer is chosen, the hardware back button acts as Later. Every answer handler
        // removes this listener, so it does not stay bound after the panel hides.
        HardwareButtonService.AddListener(ClickLater);
        MonoBehaviourSingleton<FlurryLogic>.Instance.LogRateUs();
    }

    public void ClickYes()
    {
        HardwareButtonService.RemoveListener(ClickLater);
        // RateUs codes written by the three handlers are 1 for Yes, 10 for Later and -1 for No.
        // Each code is saved before the panel hides.
        PersistenceData.Instance.SaveData.RateUs = 1;
        PersistenceData.Instance.Save();
        MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
        transform.localPosition = Declaration.TRASH;
        gameObject.SetActive(false);
        MonoBehaviourSingleton<FlurryLogic>.Instance.LogRateAppView("1_Rate");

        // Opens the app's store page through a market: URI.
        Application.OpenURL("market://details?id=com.zalrizo.onetaptennis.android.gplay");

        // Invoke finds the method by its name string, so renaming SvaeCloudAndroid without
        // changing this string stops the cloud write. The write runs two seconds after the store
        // page is opened.
        Invoke("SvaeCloudAndroid", 2f);
    }

    /// <summary>
    /// Target of the delayed Invoke in ClickYes. It writes the same C_UPSIGHT cloud key that
    /// ClickLater and ClickNo write immediately.
    /// </summary>
    public void SvaeCloudAndroid()
    {
        MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_UPSIGHT);
    }

    /// <summary>
    /// Also the hardware back-button handler while the prompt is open, so pressing back records
    /// Later (10).
    /// </summary>
    public void ClickLater()
    {
        PersistenceData.Instance.SaveData.RateUs = 10;
        PersistenceData.Instance.Save();
        HardwareButtonService.RemoveListener(ClickLater);
        MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
        transform.localPosition = Declaration.TRASH;
        gameObject.SetActive(false);
        MonoBehaviourSingleton<FlurryLogic>.Instance.LogRateAppView("2_Later");
        MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_UPSIGHT);
    }

    public void ClickNo()
    {
        HardwareButtonService.RemoveListener(ClickLater);
        PersistenceData.Instance.SaveData.RateUs = -1;
        PersistenceData.Instance.Save();
        MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
        transform.localPosition = Declaration.TRASH;
        gameObject.SetActive(false);
        MonoBehaviourSingleton<FlurryLogic>.Instance.LogRateAppView("3_NeverAgain");
        MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_UPSIGHT);
    }
}
