/*
 * Announces newly unlocked features, one at a time, using a single watermark stored on the user
 * data as shownFeatureLevel. When the pop chain asks for a new_feature dialog, the lowest unlock
 * level above the watermark and at or below the player's level is shown and becomes the new
 * watermark. A drop in player level pulls the watermark down, and NewFeatureShown flags the
 * matching menu button.
 */
using UnityEngine;
using ZUnityFramework.Runtime.Common;

public class ZNewFeatureLogic : ZLogicBase {
    protected override void registerEvents() {
        ZGameEventComponent comp = GetEventComp();
        comp.Listen<UserDataProps.Level>(evt => {
            // The watermark is only ever lowered here. For example, a level drop from 12 to 4 with
            // a watermark of 8 sets it to 4, so features unlocking from level 5 up count as new
            // again.
            if (evt.level < Singleton<ZGameRuntime>.Instance.userData.shownFeatureLevel) {
                Singleton<ZGameRuntime>.Instance.userData.shownFeatureLevel = evt.level;
            }
        });
        // Shows the first feature unlocked since the last one shown, once; the chain goes on at
        // once when there is none.
        comp.Listen<GameEvents.TryPopDialog>(evt => {
            if (evt.eventType != ZPopDialogLogic.PopEvent.new_feature) {
                return;
            }
            ZUserData userData = Singleton<ZGameRuntime>.Instance.userData;
            ZTableNewFeature.Entry feature = null;
            foreach (var entry in ZTableManager.Instance.GetNewFeature().entries) {
                // Example: watermark 5, level 12 and unlock levels 3, 8, 10 give 8, and the next
                // request gives 10. On equal levels the first entry in table order wins, and
                // raising the watermark to that level passes over the others.
                if (entry.UnlockLevel > userData.shownFeatureLevel && entry.UnlockLevel <= userData.GetLevel()
                    && (feature == null || entry.UnlockLevel < feature.UnlockLevel)) {
                    feature = entry;
                }
            }
            if (feature == null) {
                evt.trigger(null);
                return;
            }
            userData.shownFeatureLevel = feature.UnlockLevel;
            var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_New_Feature_Dialog") as ZMainNewFeatureDialog;
            dialog.Init(feature);
            evt.trigger(dialog);
        });
        comp.Listen<GameEvents.NewFeatureShown>(evt => {
            // Ids without a case here get no menu flag.
            switch (evt.entry.Id) {
                case ZNewFeatureUtils.Feature_Daily_Quest:
                    ZMenuButtonManager.Instance.SetNewFeature(ZMenuButtonManager.MenuButtonId.DAILYTASK, true);
                    break;
                case ZNewFeatureUtils.Feature_Monthly_Sign_In:
                    ZMenuButtonManager.Instance.SetNewFeature(ZMenuButtonManager.MenuButtonId.MONTHLY, true);
                    break;
                case ZNewFeatureUtils.Feature_Seven_Days_Login:
                    ZMenuButtonManager.Instance.SetNewFeature(ZMenuButtonManager.MenuButtonId.SEVEN_DAYS, true);
                    break;
                default:
                    break;
            }
        });
    }
}
