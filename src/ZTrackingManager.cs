/*
 * Singleton for tracking calls. LogFreshEvent guards each named event with a PlayerPrefs flag, so
 * the event reaches LogEvent at most once until the preferences are cleared.
 * RegisterAdjustProvider maps purchase, level-milestone and item-use event names to values from
 * ZGameConfig.
 */
using System.Collections.Generic;

public class ZTrackingManager : Singleton<ZTrackingManager>
{
    public void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
    {
        
    }

    public void LogEvent(string name, float valueToSum, Dictionary<string, object> dict)
    {
        
    }

    public void RegisterAdjustProvider()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>
        {
            {"purchase", ZGameConfig.AdjustPurchase},
            {"level5_achieved", ZGameConfig.AdjustLevel5},
            {"level10_achieved", ZGameConfig.AdjustLevel10},
            {"level20_achieved", ZGameConfig.AdjustLevel20},
            {"level30_achieved", ZGameConfig.AdjustLevel30},
            {"level50_achieved", ZGameConfig.AdjustLevel50},
            {"level100_achieved", ZGameConfig.AdjustLevel100},
            {"level200_achieved", ZGameConfig.AdjustLevel200},
            {"level300_achieved", ZGameConfig.AdjustLevel300},
            {"level500_achieved", ZGameConfig.AdjustLevel500},
            {"level1000_achieved", ZGameConfig.AdjustLevel1000},
            { "use_item", ZGameConfig.AdjustUseItem}
        };
    }

    /// <summary>
    /// single-shot event, only record once every install
    /// </summary>
    /// <param name="name"></param>
    /// <param name="dict"></param>
    public void LogFreshEvent(string name, Dictionary<string, object> dict = null)
    {
        // Each event name gets its own flag, e.g. "level5" uses tracking.fresh.level5.
        string key = "tracking.fresh." + name;
        if (UnityEngine.PlayerPrefs.GetInt(key, 0) == 1)
        {
            return;
        }

        // The flag is set before LogEvent runs, so the event is not retried if logging fails;
        // valueToSum is passed as 0.
        UnityEngine.PlayerPrefs.SetInt(key, 1);
        LogEvent(name, 0, dict);
    }

}
