/*
 * Keeps the main-screen beginner-pack button visible only while that pack is unlocked and active,
 * and shows its countdown from the first pack entry, rechecked on a repeating timer. After the
 * pack dialog closes for the first time ever, it replays an appear animation. A PlayerPrefs flag
 * stops that from repeating in later sessions.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ZBeginnerPackButton : ZComponentBase
{
    public Text leftTimeLabel;
    public ZComponentBase animRoot;
    private ZTableIapStore.Entry _beginnerEntry;
    /// <summary>
    /// The label is rewritten only when the remaining time differs from this last written value.
    /// </summary>
    private int _lastRemainTime = -1;
    private bool _hasPlayedEnter;

    private const string KeyHasPlayed = "beginner.button.enter";
    private const string AnimIdle = "UI_main_beginnerpack_idle";
    private const string AnimAppear = "UI_main_beginnerpack_appear";
    
    private void Start()
    {
        _hasPlayedEnter = PlayerPrefs.GetInt(KeyHasPlayed, 0) == 1;
        var arr = ZGameTableTools.GetBeginnerPackEntries();
        if (arr.Length == 0)
        {
            Debug.LogError("Can't find beginner pack!");
            gameObject.SetActive(false);
            return;
        }

        _beginnerEntry = arr[0];
        CheckButton();
        ElsaDex.ZTimerManager.ScheduleTimedCallback(gameObject, 1, CheckButton);
        animRoot.PlayAnimation(AnimIdle, null);
        var gameEventComp = GetEventComp();
        gameEventComp.Listen<GameEvents.BeginnerPackDialogClosed>(evt =>
        {
            // ZBeginnerPackButton可能已被销毁需要判空
            if (this == null)
            {
                return;
            }

            if (!_hasPlayedEnter)
            {
                animRoot.gameObject.SetActive(false);
                // The root is hidden first and shown again after 0.7 s, so the appear animation
                // starts from nothing, then falls back to idle.
                this.Delay(0.7f, () =>
                {
                    animRoot.gameObject.SetActive(true);
                    animRoot.PlayAnimation(AnimAppear, () =>
                    {
                        animRoot.PlayAnimation(AnimIdle, null);
                    });
                });
                // The flag and pref are set at once, not after the delay, so a second close during
                // the wait queues no second animation.
                _hasPlayedEnter = true;
                PlayerPrefs.SetInt(KeyHasPlayed, 1);
            }
        });
    }
    
    private bool CheckButton()
    {
        if (_beginnerEntry == null)
        {
            // With no entry there is nothing to check, and the timer stops.
            return true;
        }

        bool activate = true;
        if (!ZGameTableTools.IsBeginnerPackUnlocked() || !ZGameTableTools.HasActiveBeginnerPack())
        {
            activate = false;
        }
        
        // SetActive is called only when the state actually changes.
        if (activate != gameObject.activeSelf)
        {
            gameObject.SetActive(activate);
        }
        
        if (activate)
        {
            int remainTime = ZGameTableTools.GetPackLeftTime(_beginnerEntry);
            if (remainTime != _lastRemainTime)
            {
                leftTimeLabel.text = GameUtils.DurationToHMS(remainTime);
                _lastRemainTime = remainTime;
            }
        }

        // Returning false keeps the scheduled check running.
        return false;
    }

    public void OnBuy() {
        var gameEventComp = GetEventComp();
        // ZBeginnerPackLogic handles this event by opening the detail dialog without its
        // once-a-day check.
        gameEventComp.Send(GameEvents.BeginnerPackShowDialog.Create());
    }
}
