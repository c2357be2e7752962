/*
 * Holds the names of analytics screens and events as public static string fields, so callers share
 * one spelling for each name; the class has no methods or other state.
 */
using UnityEngine;

public class AnalyticsDeclaration
{
    /// <summary>
    /// Screen names; each value here is the same as its field name.
    /// </summary>
    public static string SCR_INTRO = "SCR_INTRO";
    public static string SCR_MAIN_SCREEN = "SCR_MAIN_SCREEN";
    public static string SCR_GAMEPLAY = "SCR_GAMEPLAY";
    public static string SCR_SUMMARY = "SCR_SUMMARY";
    public static string SCR_OPTIONS = "SCR_OPTIONS";
    public static string SCR_FRIDGE = "SCR_FRIDGE";
    public static string SCR_IAP = "SCR_IAP";
    public static string SCR_UPGRADES = "SCR_UPGRADES";
    public static string SCR_CHARACTER = "SCR_CHARACTER";
    public static string SCR_TUTORIAL = "SCR_TUTORIAL";

    public static string EVENT_LIKE_GAME = "EVENT_LIKE_GAME";
    public static string EVENT_NOTIFY_ASK = "EVENT_NOTIFY_ASK";
    public static string EVENT_TEASER = "EVENT_TEASER";
    public static string EVENT_SCRATCH = "EVENT_SCRATCH";
    /// <summary>
    /// Unlike the fields around it, this field's value is EVENT_BUTTON_CLICK rather than its own
    /// name, so any data sent with this field carries that string.
    /// </summary>
    public static string EVENT_BTN_NAME = "EVENT_BUTTON_CLICK";
    public static string EVENT_START_GAMEPLAY = "EVENT_START_GAMEPLAY";
    public static string EVENT_SHOW_SUMMARY = "EVENT_SHOW_SUMMARY";
    public static string EVENT_AD_WATCHED = "EVENT_AD_WATCHED";
    public static string EVENT_UNLOCK_PET = "EVENT_UNLOCK_PET";
}
