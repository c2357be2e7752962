/*
 * Shows a countdown in three labelled boxes, switching from hours, minutes and seconds to days,
 * hours and minutes once 24 hours or more remain. Awake finds the value and unit labels under the
 * BoxH, BoxM and BoxS children, so those names must exist, and hides BoxH when UseHour is false.
 * UpdateTimer rewrites both the values and the units on each call.
 */
using System;
using UnityEngine;

public class TimerBeh : MonoBehaviour
{
    private UILabel TxtHour;

    private UILabel TxtMinute;
    private UILabel TxtSecond;
    private UILabel TxtBox1;
    private UILabel TxtBox2;

    private UILabel TxtBox3;

    /// <summary>
    /// Read only in Awake, so it must be set before the object wakes. Changing it later has no
    /// effect.
    /// </summary>
    public bool UseHour = true;

    private void Awake()
    {
        TxtHour = transform.FindChild("BoxH").FindChild("Value").GetComponent<UILabel>();
        TxtMinute = transform.FindChild("BoxM").FindChild("Value").GetComponent<UILabel>();
        TxtSecond = transform.FindChild("BoxS").FindChild("Value").GetComponent<UILabel>();
        TxtBox1 = transform.FindChild("BoxH").FindChild("Txt").GetComponent<UILabel>();
        TxtBox2 = transform.FindChild("BoxM").FindChild("Txt").GetComponent<UILabel>();
        TxtBox3 = transform.FindChild("BoxS").FindChild("Txt").GetComponent<UILabel>();
        transform.FindChild("BoxH").gameObject.SetActive(UseHour);
    }

    public void UpdateTimer(double tTF)
    {
        if (tTF < 0)
            tTF = 0;
        TimeSpan timeSpan = TimeSpan.FromSeconds(tTF);
        int h = (int)timeSpan.TotalHours;
        // For example, 3725 s is 1 h, so the boxes read 01 h 02 m 05 s. 90061 s is 25 h, which
        // switches to 01 d 01 h 01 m. Values under 10 get a leading zero, and whole hours and days
        // are truncated. Negative input is first clamped to zero.
        bool day = h >= 24;

        if (!day)
        {
            // H
            if (h >= 10)
                TxtHour.text = "" + h;
            else
                TxtHour.text = "0" + h;

            // M
            int m = timeSpan.Minutes;
            if (m >= 10)
                TxtMinute.text = "" + m;
            else
                TxtMinute.text = "0" + m;
            // S
            int s = timeSpan.Seconds;
            if (s >= 10)
                TxtSecond.text = "" + s;
            else
                TxtSecond.text = "0" + s;
            TxtBox1.text = "h";
            TxtBox2.text = "m";
            TxtBox3.text = "s";
        }
        else
        {
            int d = (int)timeSpan.TotalDays;
            if (d >= 10)
                TxtHour.text = "" + d;
            else
                TxtHour.text = "0" + d;

            int h2 = timeSpan.Hours;
            if (h2 >= 10)
                TxtMinute.text = "" + h2;
            else
                TxtMinute.text = "0" + h2;
            int m = timeSpan.Minutes;
            if (m >= 10)
                TxtSecond.text = "" + m;
            else
                TxtSecond.text = "0" + m;
            TxtBox1.text = "d";
            TxtBox2.text = "h";
            TxtBox3.text = "m";
        }
    }

    public void Show(bool enable)
    {
        if (!enable)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }
}
