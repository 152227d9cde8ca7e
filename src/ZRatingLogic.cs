/*
 * Decides when to show the rate-us dialog and keeps its state in PlayerPrefs across sessions.
 * Awake reads five values from PlayerPrefs into the private fields, the computed properties check
 * those fields against the current build number and the game config, and the Set methods write
 * both the PlayerPrefs key and the cached field so the two stay in step. A TryRateIt event checks
 * three rules in priority order: a new user at the configured level, the first prompt after an app
 * update, then a cooldown after the player declined. Awake must run HandleOwnedVersions before
 * HandleDontRateItTimestamp, because the former deletes the decline timestamp on the first launch
 * of a new build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZRatingLogic : ZLogicBase
{
    /// <summary>
    /// PlayerPrefs keys for the rating state; each is read once in Awake and rewritten only by its
    /// matching Set method or by HandleOwnedVersions.
    /// </summary>
    private const string KEY_NEW_USER_RATING_DONE = "zrl.new.user.rating.done";
    private const string KEY_RATING_VERSION = "zrl.rating.version";
    private const string KEY_OWNED_VERSIONS = "zrl.owned.versions";
    private const string KEY_DONT_RATE_IT_TIMESTAMP = "zrl.dont.rate.it.timestamp";
    private const string KEY_RATED_VERSION = "zrl.rated.version";

    /// <summary>
    /// Loaded when the key is absent, so the equality checks against ZGameConfig.BuildNumber treat
    /// the player as never prompted or never rated in any build.
    /// </summary>
    private const int INVALID_RATING_VERSION = -1;
    private const int INVALID_RATED_VERSION = -1;

    private bool _isNewUser = true;
    private int _ratingVersion = INVALID_RATING_VERSION;
    /// <summary>
    /// Every build number that has been launched on this device; HandleOwnedVersions loads it and
    /// adds the current build.
    /// </summary>
    private HashSet<int> _ownedBuildNumbers = new HashSet<int>();
    private int _ratedVersion = INVALID_RATED_VERSION;
    /// <summary>
    /// Null until the player declines within the current build; while it is null,
    /// ratingTimeCdPassed is false and the cooldown rule cannot fire.
    /// </summary>
    private DateTime? _dontRateItTimestamp;

    private ZTableGameConfig.Entry gameConfig 
    {
        // Config row 1 supplies FirstRateLevel and RateUsCd, and it is looked up again on every
        // access.
        get { return ZTableManager.Instance.GetGameConfigByID(1); }
    }

    private ZUserData userData { get { return Singleton<ZGameRuntime>.Instance.userData; } }

    private bool isNewUser { get { return _isNewUser; } }
    /// <summary>
    /// Two or more entries mean an earlier build ran on this device, so the app has been updated; a
    /// fresh install holds only the current build.
    /// </summary>
    private bool newVersionUpdated { get { return _ownedBuildNumbers.Count > 1; } }

    protected override void Awake()
    {
        base.Awake();

        HandleIsNewUser();
        HandleRatingVersion();
        HandleOwnedVersions();
        HandleDontRateItTimestamp();
        HandleRatedVersion();
    }

    protected override void registerEvents()
    {
        var comp = GetEventComp();
        // Only the first matching rule shows a dialog, and onFail runs only when none matched and
        // a fail callback was given.
        comp.Listen<GameEvents.TryRateIt>(e => 
            {
                var hasDialogPopUp = false;
                if (shouldRateForNewUser == true)
                {
                    ShowRate(e.onSuccess);
                    // The flag is persisted after showing, so the new-user rule fires at most once
                    // per install.
                    SetNotNewPlayer();
                    hasDialogPopUp = true;
                }
                else if (shouldRateForNewVersion == true)
                {
                    // ShowRate stores the current build as _ratingVersion, which turns
                    // shouldRateForNewVersion false for the rest of this build.
                    ShowRate(e.onSuccess);
                    hasDialogPopUp = true;
                }
                else if (hasRatedInThisVersion == false && ratingTimeCdPassed == true)
                {
                    ShowRate(e.onSuccess);
                    hasDialogPopUp = true;
                }

                if (hasDialogPopUp == false && e.onFail != null)
                {
                    e.onFail();
                }
            });
        comp.Listen<GameEvents.NewRoomUnlocked>(e =>
            {
                var hasDialogPopUp = true;
                if (hasDialogPopUp == true)
                {
                    return;
                }

                if (shouldRateForNewVersion == true)
                {
                    ShowRate(null);

                    return;
                }

                if (hasRatedInThisVersion == true)
                {
                    return;
                }

                if (ratingTimeCdPassed == true)
                {
                    ShowRate(null);

                    return;
                }
            });
        // Declining starts the cooldown from now; rating records the build and opens the store
        // through the runtime.
        comp.Listen<GameEvents.DontRateIt>(e => SetDontRateItTimestamp());
        comp.Listen<GameEvents.RateIt>(e => RateIt());
        comp.Listen<GameEvents.PopUpRateBDialog>(e =>
            {
                    var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Rate_B_Dialog", null) as ZMainRateBDialog;
                    dialog.Init(e.onClose);
            });
        comp.Listen<GameEvents.DumpRateInfo>(e => DumpRateInfo());
        // Only rate_us pop requests are handled. They are turned into a TryRateIt with no success
        // callback, and the fail callback hands control back through e.trigger(null) when no rule
        // shows a dialog.
        comp.Listen<GameEvents.TryPopDialog>(e =>
            {
                if (e.eventType != ZPopDialogLogic.PopEvent.rate_us)
                {
                    return;
                }
                comp.Send(GameEvents.TryRateIt.Create(null, () => e.trigger(null)));
            });
    }

    /// <summary>
    /// The level must equal FirstRateLevel, not merely reach it, so a player whose level is never
    /// checked while equal to it never gets this prompt.
    /// </summary>
    private bool shouldRateForNewUser 
    { 
        get 
        { 
            return isNewUser == true && userData.GetLevel() == gameConfig.FirstRateLevel; 
        } 
    }

    /// <summary>
    /// Example: the player updates from build 110 to 120, so owned is {110, 120} and _ratingVersion
    /// is 110 or -1, which differs from 120 and gives true. After ShowRate stores 120 it gives
    /// false. New users are excluded because the first rule covers them.
    /// </summary>
    private bool shouldRateForNewVersion 
    { 
        get 
        { 
            if (isNewUser == true)
            {
                return false;
            }

            if (newVersionUpdated == false)
            {
                return false;
            }

            if (_ratingVersion == ZGameConfig.BuildNumber)
            {
                return false;
            }

            return true;
        } 
    }

    private bool hasRatedInThisVersion 
    { 
        get { return _ratedVersion == ZGameConfig.BuildNumber; } 
    }

    /// <summary>
    /// Returns false while no decline is recorded. Otherwise it compares the seconds elapsed on the
    /// same clock that SetDontRateItTimestamp uses with RateUsCd, which is read as seconds.
    /// </summary>
    private bool ratingTimeCdPassed
    {
        get 
        { 
            if (_dontRateItTimestamp == null)
            {
                return false;
            }

            var intervalInSecs = (ZTimeUtils.GetLocalStableDateTime() - _dontRateItTimestamp.Value).TotalSeconds;

            return intervalInSecs >= gameConfig.RateUsCd;
        }
    }

    private void HandleIsNewUser()
    {
        // Only the key's presence counts, not its stored value.
        _isNewUser = !PlayerPrefs.HasKey(KEY_NEW_USER_RATING_DONE);
    }

    private void HandleRatingVersion()
    {
        if (PlayerPrefs.HasKey(KEY_RATING_VERSION) == false)
        {
            _ratingVersion = INVALID_RATING_VERSION;

            return;
        }

        _ratingVersion = PlayerPrefs.GetInt(KEY_RATING_VERSION);
    }

    private void SetNotNewPlayer()
    {
        PlayerPrefs.SetInt(KEY_NEW_USER_RATING_DONE, 1);
        _isNewUser = false;
    }

    private void SetRatingVersion()
    {
        PlayerPrefs.SetInt(KEY_RATING_VERSION, ZGameConfig.BuildNumber);
        _ratingVersion = ZGameConfig.BuildNumber;
    }

    /// <summary>
    /// The stored JSON array is parsed element by element into ints. On the first launch of a build
    /// that is not in the set, the decline timestamp is dropped so the cooldown does not carry
    /// over, the build is added, and the whole array is rewritten. Example: stored [110] and build
    /// 120 give [110,120]. A fresh install with no key gives [120].
    /// </summary>
    private void HandleOwnedVersions()
    {
        if (PlayerPrefs.HasKey(KEY_OWNED_VERSIONS) == true)
        {
            var jsonStr = PlayerPrefs.GetString(KEY_OWNED_VERSIONS);
            var numberArray = JSONObject.Create(jsonStr);

            _ownedBuildNumbers.Clear();
            for (var i = 0; i < numberArray.Count; ++i)
            {
                var buildNumber = int.Parse(numberArray[i].ToString());
                _ownedBuildNumbers.Add(buildNumber);
            }
        }

        if (_ownedBuildNumbers.Contains(ZGameConfig.BuildNumber) == false)
        {
            PlayerPrefs.DeleteKey(KEY_DONT_RATE_IT_TIMESTAMP);
            _ownedBuildNumbers.Add(ZGameConfig.BuildNumber);

            var ownedBuildList = JSONObject.Create(JSONObject.Type.ARRAY);

            foreach (var version in _ownedBuildNumbers)
            {
                ownedBuildList.Add(version);
            }

            PlayerPrefs.SetString(KEY_OWNED_VERSIONS, ownedBuildList.ToString());
        }
    }

    private void HandleDontRateItTimestamp()
    {
        if (PlayerPrefs.HasKey(KEY_DONT_RATE_IT_TIMESTAMP) == false)
        {
            _dontRateItTimestamp = null;
            return;
        }

        // The timestamp is stored as the string form of DateTime.ToBinary and decoded with
        // FromBinary, so the DateTime kind comes back as well.
        _dontRateItTimestamp = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(KEY_DONT_RATE_IT_TIMESTAMP)));
    }

    private void HandleRatedVersion()
    {
        if (PlayerPrefs.HasKey(KEY_RATED_VERSION) == false)
        {
            _ratedVersion = INVALID_RATED_VERSION;

            return;
        }

        _ratedVersion = PlayerPrefs.GetInt(KEY_RATED_VERSION);
    }

    private void SetRatedVersion()
    {
        PlayerPrefs.SetInt(KEY_RATED_VERSION, ZGameConfig.BuildNumber);
        _ratedVersion = ZGameConfig.BuildNumber;
    }

    private void SetDontRateItTimestamp()
    {
        _dontRateItTimestamp = ZTimeUtils.GetLocalStableDateTime();
        PlayerPrefs.SetString(KEY_DONT_RATE_IT_TIMESTAMP, _dontRateItTimestamp.Value.ToBinary().ToString());
    }

    /// <summary>
    /// The rating version is recorded before the dialog is pushed, so the prompt counts as shown
    /// for this build no matter how the dialog ends.
    /// </summary>
    private void ShowRate(Action onSuccess)
    {
        SetRatingVersion();
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Rate_A_Dialog", null) as ZMainRateADialog;
        dialog.Init(onSuccess);
    }

    /// <summary>
    /// Rating is tied to the build number, so after an update hasRatedInThisVersion is false again
    /// without clearing any key.
    /// </summary>
    private void RateIt()
    {
        SetRatedVersion();
        Singleton<ZGameRuntime>.Instance.RateApp();
    }

    /// <summary>
    /// Debug-only report, sent through a DebugSetValue event rather than logged; the cooldown lines
    /// appear only when a decline timestamp exists.
    /// </summary>
    private void DumpRateInfo()
    {
        var sb = new System.Text.StringBuilder();

        sb.AppendLine("\n===- Rating Information -===");
        sb.AppendFormat("\tisNewUser: {0}\n", _isNewUser);
        sb.AppendFormat("\tnewVersionUpdated: {0}\n", newVersionUpdated);
        sb.AppendFormat("\tcurrent level: {0}\n", userData.GetLevel());
        sb.AppendFormat("\tconfigured first rate level: {0}\n", gameConfig.FirstRateLevel);
        sb.AppendFormat("\trating version: {0}\n", _ratingVersion);
        sb.AppendFormat("\trated version: {0}\n", _ratedVersion);
        sb.AppendFormat("\tbuild number: {0}\n", ZGameConfig.BuildNumber);
        if (_dontRateItTimestamp != null)
        {
            sb.AppendFormat("\tcd time (seconds): {0}\n", (ZTimeUtils.GetLocalStableDateTime() - _dontRateItTimestamp.Value).TotalSeconds);
            sb.AppendFormat("\tconfigured rate-us cd (seconds): {0}\n", gameConfig.RateUsCd);
        }
        sb.AppendLine("===- The End -===");

        var desc = sb.ToString();
        GetEventComp().Send(GameEvents.DebugSetValue.Create("the rate-us info as below", desc));
    }
}
