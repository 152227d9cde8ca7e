/*
 * Feature ids that key the new-feature table. A feature counts as unlocked once the player's level
 * reaches its UnlockLevel, and an id absent from the table is never unlocked.
 */
using UnityEngine;
using ZUnityFramework.Runtime.Common;

public static class ZNewFeatureUtils {
    public const string Feature_Daily_Quest = "daily_quest";
    public const string Feature_Seven_Days_Login = "seven_days_login";
    public const string Feature_Monthly_Sign_In = "monthly_sign_in";

    public static bool IsFeatureUnlocked(string name) {
        var entry = ZTableManager.Instance.GetNewFeatureByID(name);
        return entry != null && 
            Singleton<ZGameRuntime>.Instance.userData.GetLevel() >= entry.UnlockLevel;
    }
}
