using UnityEngine;
using ZUnityFramework.Runtime.Common;

public class ZNewFeatureLogic : ZLogicBase {
    protected override void registerEvents() {
        ZGameEventComponent comp = GetEventComp();
        comp.Listen<UserDataProps.Level>(evt => {
            // Keeps shownFeatureLevel from staying above the player's current level. A level drop
            // lowers it, and a level rise leaves it unchanged.
            if (evt.level < Singleton<ZGameRuntime>.Instance.userData.shownFeatureLevel) {
                Singleton<ZGameRuntime>.Instance.userData.shownFeatureLevel = evt.level;
            }
        });
        comp.Listen<GameEvents.TryPopDialog>(evt => {
        });
        // Maps a shown feature's table id to its menu button badge. Ids with no button mapping are
        // ignored.
        comp.Listen<GameEvents.NewFeatureShown>(evt => {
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
