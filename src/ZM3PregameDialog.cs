/*
 * Runs the pregame dialog. Init registers DoAfterCloseBigBanner as the ad manager's close
 * callback. Play only shows the big banner. The level starts from that callback, with the erase
 * map data and chosen boosters.
 */
using UnityEngine;
using UnityEngine.UI;
public class ZM3PregameDialog : ZM3StartBaseDialog
{
    public GameObject targetParent;
    public Text goldTitle;
    public GameObject gold;

    private float lastClickTime = 0f;

    public override void Init(int levelId)
    {
        base.Init(levelId);
        
        gold.SetActive(_isCoinLevel);
        // On coin levels the gold title shows the level id and targetParent is hidden.
        if (_isCoinLevel)
        {
            ZLocalizeLabel.SetText(goldTitle, "TID_CODE_LEVEL", _levelId);
            this.targetParent.SetActive(false);
        }
        // Assigning replaces any callback registered earlier, so the most recently initialised
        // dialog receives the banner close.
        ADSManager.Instance.CloseBigBannerAction = DoAfterCloseBigBanner;
    }

    public void Play()
    {
        Debug.Log("点击开始游戏");
        ADSManager.Instance.DisPlayBigBanner();

    }


    private void DoAfterCloseBigBanner()
    {
        Debug.Log("执行开始游戏委托");

        // Closes within 3 seconds of the last accepted one are ignored. lastClickTime starts at 0,
        // so one within the first 3 seconds of play time is ignored too.
        if (Time.time - lastClickTime > 3f)
        {
            lastClickTime = Time.time;

            this.GetEventComp().Send(GameEvents.ErasePlayLevel.Create(_levelId, _eraseMapDatas, GetUsedBoosters()));
            this.OnClose();
        }
    }

    public override void InitForDailyTask(int dailyTaskId)
    {
        base.InitForDailyTask(dailyTaskId);
        // Daily tasks reuse the normal level flow with the user's current level.
        int levelId = Singleton<ZGameRuntime>.Instance.userData.GetLevel();
        this.Init(levelId);
    }

}
