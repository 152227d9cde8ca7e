/*
 * Shows the current room's beauty value on the main screen as a bar and a text, and animates each
 * change over 0.4 seconds. A beauty resource-sync event, or the first call from Start, runs
 * OnBeautyValueChanged. That method works out start and end values and hands them to the nested
 * AnimationData. While that data is active, Update redraws through UpdateUi each frame and then
 * lets AnimationData reset itself once the time is up. House and room data are not cached but
 * fetched on each access through a query event, and a flag set by the room-decorated event lets
 * the decoration effect play once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// 主界面的美观度组件
public class ZBeautyValueComp : ZUserResLabel {

    public RectTransform progressBar;
    /// <summary>
    /// Full bar width, read in Awake; every later width is this value times a ratio, so the bar
    /// must start at its full size in the scene.
    /// </summary>
    private float progressBar_max;
    public Text beautyDesc;
    public Text increasingBeautyDelta; // + X
    public Text decreasingBeautyDelta; // - X
    public GameObject deltaBackground;
	public ParticleSystem decoratedFx;
	/// <summary>
	/// Set when the decorated mark arrives for the room now shown and cleared by
	/// PlayDecoratedEffect, so the effect plays at most once per mark although UpdateUi runs every
	/// animated frame.
	/// </summary>
	private bool _isMarkRoomDecorated;

    private AnimationData _animationData = new AnimationData();

	
	private void Awake () {
		progressBar_max = progressBar.sizeDelta.x;
		makeDeltaInvisible();
    }

	
    private void Start() {
        ZGameEventComponent evtComp = GetEventComp();
        // Other resource types share this event and are ignored here.
        evtComp.Listen<GameEvents.UserResSyncAnim>( (GameEvents.UserResSyncAnim evt) => {
            if (evt.type == GetItemType()) {
                OnBeautyValueChanged();
            }
        });
        evtComp.Listen<GameEvents.BeautyChangedDueToFurnitureGroupSelection>( (GameEvents.BeautyChangedDueToFurnitureGroupSelection e) => {
            // A zero delta, which AnimationData.Reset also sends when an animation ends, hides all
            // delta labels; a positive delta is shown as, for example, +12.
            if (e.beautyValueDelta == 0) {
                makeDeltaInvisible();
            }
            else if (e.beautyValueDelta > 0) {
				deltaBackground.SetActive(true);
                increasingBeautyDelta.gameObject.SetActive(true);
                decreasingBeautyDelta.gameObject.SetActive(false);
                increasingBeautyDelta.text = "+" + e.beautyValueDelta;
            }
        });
        evtComp.Listen<GameEvents.RoomDecoratedMark>( (GameEvents.RoomDecoratedMark e) => {
            if (ownedHouses.currentHouse.currentRoom.id == e.data.id) {
                _isMarkRoomDecorated = true;
            }
        });
        // Draws the value once at start, animating if the room still has a pending furniture-group
        // delta.
        OnBeautyValueChanged();
    }

    private void Update() {
        // UpdateUi draws before progress, so the frame in which the time runs out still shows the
        // final value before Reset.
        if (!_animationData.active) return;
        UpdateUi();
        _animationData.progress();
    }

    private ZOwnedHousesData ownedHouses {
        get {
            ZOwnedHousesData ret = null;
            // The reply only arrives through the callback; ret stays null unless Send invokes it
            // before returning.
            GetEventComp().Send(GameEvents.IsInMySweetHome.Create(delegate(bool isInMyHome, ZOwnedHousesData ownedHousesData) {
                ret = ownedHousesData;
            }));
            return ret;
        }
    }

    private bool isInMySweetHome {
        get {
            bool ret = false;
            GetEventComp().Send(GameEvents.IsInMySweetHome.Create(delegate(bool isInMyHome, ZOwnedHousesData ownedHousesData) {
                ret = isInMyHome;
            }));
            return ret;
        }
    }
    
    public void OnClicked() {
        if (!isInMySweetHome) return;
        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Beauty_Detail_Dialog", null) as ZMainBeautyDetailDialog;
        dialog.Init();
    }
    
    private void UpdateUi() {

        ZOwnedHousesData ownedHouses = this.ownedHouses;
        // Bar visibility is restored on every call and hidden again only for a decorated room.
        UpdateDecoratedUI(false);
        // Once the next room is unlocked, the bar is either hidden for a decorated room or drawn
        // full, and the text drops the target.
        if (ownedHouses.isNextRoomUnlocked()) {
            if (ownedHouses.currentHouse.currentRoom.decorated) {
                UpdateDecoratedUI(true);
                // 特效播放
                PlayDecoratedEffect();
            }
            else {
                progressBar.sizeDelta = new Vector2(progressBar_max, progressBar.sizeDelta.y);
            }
            beautyDesc.text = _animationData.currentBeautyValue.ToString();
            
        } else {
            // Example: going from 220 to 250 toward a target of 500, the width moves from 44% to
            // 50% of progressBar_max.
            progressBar.sizeDelta = new Vector2(progressBar_max * _animationData.currentProgress, progressBar.sizeDelta.y);
            beautyDesc.text = string.Format("{0} / {1}", _animationData.currentBeautyValue,
                ownedHouses.currentHouse.currentRoom.entry.BeautyNextRoom);
        }
        
        // The label counts down the part not yet applied: going from 100 to 130, it reads +15
        // halfway (current 115) and +0 at the end.
        if (_animationData.isIncreasing) {
			deltaBackground.SetActive(true);
            increasingBeautyDelta.gameObject.SetActive(true);
            increasingBeautyDelta.text = "+" + (_animationData.endBeautyValue - _animationData.currentBeautyValue);
        }
        else {
            deltaBackground.SetActive(false);
            increasingBeautyDelta.gameObject.SetActive(false);
        }

        if (_animationData.isDecreasing) {
			deltaBackground.SetActive(true);
            decreasingBeautyDelta.gameObject.SetActive(true);

            // The difference is negative here, so ToString already carries the minus sign; going
            // from 130 to 100, it reads -15 halfway.
            decreasingBeautyDelta.text = (_animationData.endBeautyValue - _animationData.currentBeautyValue).ToString();
        }
        else {
            // Keeps the background that the increasing branch turned on.
            if (!_animationData.isIncreasing) {
                deltaBackground.SetActive(false);
            }
            decreasingBeautyDelta.gameObject.SetActive(false);
        }
        
    }
    
    protected override ZUserData.ItemType GetItemType() {
        return ZUserData.ItemType.BEAUTY;
    }
    
    private void OnBeautyValueChanged() {
        ZOwnedHousesData ownedHouses = this.ownedHouses;
        ZRoomData currentRoom = ownedHouses.currentHouse.currentRoom;

        // The room's stored value already includes the furniture-group delta, so subtracting it
        // gives the value before the change: 250 with a delta of 30 starts from 220.
        int sumAmongRooms = currentRoom.beautyValue;
        int deltaXOfRoomInFurnitureGroup = currentRoom.operatedFurnitureGroupData == null ? 0 : currentRoom.operatedFurnitureGroupData.beautyValueDelta;

        int startBeautyValue = sumAmongRooms - deltaXOfRoomInFurnitureGroup;

        float startProgress;
        float endProgress;
        // With the next room unlocked, the bar stays full whatever the value.
        if (ownedHouses.isNextRoomUnlocked()) {
            startProgress = 1;
            endProgress = 1;
        } else {
            // Ratios against the room's target, for example 220/500 = 0.44 and 250/500 = 0.5.
            startProgress = 1.0f * startBeautyValue / currentRoom.entry.BeautyNextRoom;
            endProgress = 1.0f * sumAmongRooms / currentRoom.entry.BeautyNextRoom;
        }

        _animationData.Start(startBeautyValue, sumAmongRooms, startProgress, endProgress);
        
        // Without a delta nothing moves: UpdateUi draws once with start equal to end, and Reset
        // ends the animation at once and sends the zero delta.
        if (deltaXOfRoomInFurnitureGroup == 0) {
            UpdateUi();
            _animationData.Reset();
            return;
        }

    }
        
    
    
    /// <summary>
    /// Holds one linear animation between two beauty values and two bar ratios; Time.time is read
    /// on every access, so the results change from frame to frame.
    /// </summary>
    private class AnimationData {

        /// <summary>
        /// -1 marks the unstarted state, but active checks only _startTime.
        /// </summary>
        private const int INVALID_INT_VALUE = -1;
        private const float INVALID_FLOAT_VALUE = -1f;
        private const float ANIMATION_DURATION = 0.4f; // 单位秒
        
        private bool _isIncreasing;
        private bool _isDecreasing;
        private float _startTime = INVALID_FLOAT_VALUE;
        private int _startBeautyValue = INVALID_INT_VALUE;
        private int _endBeautyValue = INVALID_INT_VALUE;
        private float _startProgress = INVALID_FLOAT_VALUE;
        private float _endProgress = INVALID_FLOAT_VALUE;

        public AnimationData() {
            
        }
		
		public void Start(int startBeautyValue, int endBeautyValue, float startProgress, float endProgress) {
            _startTime = Time.time;
            _startBeautyValue = startBeautyValue;
            _endBeautyValue = endBeautyValue;
            _startProgress = startProgress;
            _endProgress = endProgress;
            // Equal values set neither flag, so no delta label is shown.
            _isIncreasing = endBeautyValue > startBeautyValue;
            _isDecreasing = endBeautyValue < startBeautyValue;
        }

        public void Reset() {
            _startTime = INVALID_FLOAT_VALUE;
            _startBeautyValue = INVALID_INT_VALUE;
            _endBeautyValue = INVALID_INT_VALUE;
            _startProgress = INVALID_FLOAT_VALUE;
            _endProgress = INVALID_FLOAT_VALUE;
            _isIncreasing = false;
            _isDecreasing = false;
            // 摆放美观代动画播放完成
            Singleton<ZEventManager>.Instance.Send(GameEvents.BeautyChangedDueToFurnitureGroupSelection.Create(0));
        }

        public bool active {
            get { return _startTime >= 0f; }
        }
        
        public int currentBeautyValue {
            get {
                // The int cast truncates, so rising by 30 from 100 reads 107 at 25% (7.5 cut to
                // 7).
                return _startBeautyValue + (int)((_endBeautyValue - _startBeautyValue)*currentPercent);
            }
        }

        public int endBeautyValue {
            get {
                return _endBeautyValue;
            }
        }

        public float currentProgress {
            get {
                return _startProgress + (_endProgress - _startProgress) * currentPercent;
            }
        }

        public void progress() {
            // Strictly greater, so Reset runs on the first frame after the 0.4 seconds.
            if (Time.time > _startTime + ANIMATION_DURATION) {
                Reset();
            }
        }
        
        public bool isIncreasing {
            get { return _isIncreasing; }
        }
        
        public bool isDecreasing {
            get { return _isDecreasing; }
        }

        private float currentPercent {
            get {
                // There is no lower clamp; p stays non-negative because _startTime comes from
                // Time.time.
                float p = (Time.time - _startTime) / ANIMATION_DURATION;
                if (p >= 1.0f) {
                    p = 1.0f;
                }
                return p;
            }
        }
    }
    
	    
    private void makeDeltaInvisible() {
		deltaBackground.SetActive(false);
		increasingBeautyDelta.gameObject.SetActive(false);
		decreasingBeautyDelta.gameObject.SetActive(false);
	}

    private void UpdateDecoratedUI(bool isActive) {
        progressBar.gameObject.SetActive(!isActive);
    }
	
	private void PlayDecoratedEffect() {
		// Calling Stop before Play restarts the particle system from its beginning even while it
		// is still playing.
		if (_isMarkRoomDecorated) {
			decoratedFx.Stop();
			decoratedFx.Play();
			_isMarkRoomDecorated = false;
		}
		
	}
	
}
