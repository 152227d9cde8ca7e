/*
 * Formats energy timers from the runtime user data as "A : B" strings and writes them straight
 * onto UI Text labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class ZEnergyTimeFormatUtils
{
    public static void UpdateUnlimitedRemainTime(Text text)
    {
        if (text == null)
        {
            return;
        }

        // Negative remaining time is clamped to zero so the hour, minute and second values below
        // never go negative.
        var remainTime = Singleton<ZGameRuntime>.Instance.userData.energyData.unlimitedEnergyRemainingTime;
        if (remainTime < TimeSpan.Zero)
            remainTime = TimeSpan.Zero;
        int totalMinutes = (int)remainTime.TotalMinutes;
        int hours = totalMinutes / 60;
        int minutes = totalMinutes % 60;

        // Above 99 hours the hour field widens to three digits; for example, 125 hours 5 minutes
        // shows "125 : 05".
        if (hours > 99)
        {
            text.text = string.Format("{0:000} : {1:00}", hours, minutes);
        }
        else
        {
            int totalSeconds = (int)remainTime.TotalSeconds;
            // Under one minute the display switches to seconds; for example, 45 seconds shows "00
            // : 45" instead of "00 : 00".
            if (totalSeconds < 60)
            {
                text.text = string.Format("00 : {0:00}", totalSeconds);
            }
            else
            {
                text.text = string.Format("{0:00} : {1:00}", hours, minutes);
            }
        }
    }

    public static void UpdateHeartCdTime(Text text)
    {
        // Remaining cooldown is the recovery start plus the per-energy cooldown from config entry
        // 1, minus the current stable time; for example, start 1000, cooldown 600 and now 1300
        // give 300, shown as "05 : 00".
        long leftTime = Singleton<ZGameRuntime>.Instance.userData.energyData.cdStart + ZTableManager.Instance.GetGameConfigByID(1).PerEnergyRecoverCd - ZTimeUtils.GetLocalStableTime();
        long min = leftTime / 60;
        long second = leftTime % 60;
        text.text = string.Format("{0:00} : {1:00}", min, second);
    }
}
