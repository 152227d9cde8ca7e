/*
 * Drives the heads-up display for an erase-mode level: the remaining moves or time, the goal
 * counters, the coin counter, the energy gauge, the booster buttons and the input masks used while
 * a booster is active. Init must run first; it binds the dialog to a map controller and its
 * runtime data and subscribes to that runtime's move and energy events. Start then registers
 * listeners for game events (gold multiplier, added moves or time, goal progress) and builds the
 * booster row. The move/time counter, goal slots and energy bar are redrawn from the runtime
 * whenever it raises a change. The controller calls the public mask, booster and target-geometry
 * methods while a booster is in use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TaldaVel
{
    public class ZEraseGameDialog : ZGameDialogBase
    {
        public GameObject left;
        public Text levelLabel;
        public GameObject moveFlag;
        public GameObject timeFlag;
        public RectTransform mapArea;

        public Text limitLabelMove;
        public Text limitLabelTime;

        public GameObject fxMove;

        public GameObject targetGrid;
        public M3Target[] targetsRealTime;

        public GameObject coinTarget;
        public Text coinText;
        public GameObject[] goldMuls;

        public GameObject energyRoot;
        public GameObject energyLocked;
        public Animation eneryAni;
        public Image energy;

        public Transform boosterGrid;
        public ZM3BoosterBtn boosterTemplate;
        public ZIntroMask mask;
        public RectTransform maskArea;
        public ZM3BoosterGuidPage guidPage;
        public Text energyValue;
        public GameObject energyPrepareEffect;
        public Animation energyAnim;

        public BoosterHightlightCfg[] introHighlights;

        public string boosterId { get; set; }

        /// <summary>
        /// Runtime state of the level being shown; set in Init and read by almost every other
        /// method.
        /// </summary>
        private ZEraseRuntimeData _runtime;
        private ZEraseMapController _controller;
        /// <summary>
        /// Buttons created from boosterTemplate, in the same order as the sorted booster entries in
        /// InitBooster; reused if InitBooster runs again.
        /// </summary>
        private List<ZM3BoosterBtn> boosterBtnList = new List<ZM3BoosterBtn>();

        private bool _boosterButtonPressed;
        private Canvas canvas;

        /// <summary>
        /// Number of coin pickups counted so far; the label shows five coins per pickup.
        /// </summary>
        private int _coinLevelDisplayNum;

        /// <summary>
        /// The running count-up animation, kept so a new one can stop it first.
        /// </summary>
        private Coroutine _moveCoroutine;

        public ZEraseMapController controller
        {
            get { return _controller; }
        }

        public int LevelId
        {
            get { return _runtime.levelId; }
        }

        /// <summary>
        /// Goal kinds whose completion sound has already played, so each kind plays it only once
        /// per dialog.
        /// </summary>
        private Dictionary<ZLvTarget, bool> targetSoundPlayed = new Dictionary<ZLvTarget, bool>();

        /// <summary>
        /// Reads _runtime and _controller, so Init must have been called before Unity runs Start.
        /// </summary>
        private void Start()
        {
            var eventComp = GetEventComp();
            eventComp.Listen<GameEvents.GoldMultiply>(evt =>
            {
                // Expects multiply to run from 1 to goldMuls.Length: only the badge at index
                // multiply - 1 is left visible.
                for (int i = 0; i < goldMuls.Length; i++) {
                    goldMuls[i].SetActive(false);
                }
                _runtime.glodMultiply = evt.multiply;
                goldMuls[evt.multiply - 1].SetActive(true);
            });
            eventComp.Listen<GameEvents.AddMoveOrTime>(evt =>
            {
                // Records the value before moves or time are added; the runtime's following
                // MoveChangeEvent then animates the counter up from here.
                if (_runtime.mode == ZMapMode.MOVE)
                {
                    from = _runtime.moveLeft;
                }
                else if (_runtime.mode == ZMapMode.TIME)
                {
                    from = Mathf.CeilToInt(_runtime.timeLeft);
                }
            });
            eventComp.Listen<GameEvents.EraseIncreaseTargetDisplay>(evt =>
            {
                IncreaseTargetDisplay(evt.target);
            });
            
            InitBooster();
            CheckUnlockEnergy();
        }

        public void Init(ZEraseMapController controller)
        {
            boosterTemplate.gameObject.SetActive(false);
            _controller = controller;
            _runtime = controller.eraseRuntime;
            _runtime.MoveChangeEvent += MoveChanged;
            _runtime.EnergyScoreUpdateEvent += UpdateEnergy;
            limitLabelMove.gameObject.SetActive(_runtime.mode == ZMapMode.MOVE);
            limitLabelTime.gameObject.SetActive(_runtime.mode == ZMapMode.TIME);
            UpdateNewLevel();
            
            left.SetActive(true);
            moveFlag.SetActive(_runtime.mode == ZMapMode.MOVE);
            timeFlag.SetActive(_runtime.mode == ZMapMode.TIME);
            guidPage.gameObject.SetActive(false);
            this.levelLabel.SetText("TID_CODE_LEVEL", _runtime.levelId);
        }

        /// <summary>
        /// With init true, used on setup to choose the lock overlay; with init false, used after
        /// the target dialog closes to play the unlock animation and store the per-user flag.
        /// Example: level high enough and flag still 0 gives locked on setup, then the unlock
        /// animation and flag 1 afterwards. Once the flag is 1, the overlay only reflects the level
        /// requirement.
        /// </summary>
        private void CheckUnlockEnergy(bool init = true)
        {
            int levelId = _runtime.levelId;
            // In the editor the level threshold from game config 1 is skipped.
            bool meetLevelRestriction = _controller.isEditor
                ? true
                : levelId >= ZTableManager.Instance.GetGameConfigByID(1).M3EnergyOpenLevel;
            
            bool unlockItem;
            if (_controller.isEditor)
            {
                unlockItem = true;
            }
            else
            {
                // The flag is stored per user, so each account on the device sees the unlock once.
                string key = "energyItem" + Singleton<ZGameRuntime>.Instance.userData.GetUserId();
                unlockItem = meetLevelRestriction && PlayerPrefs.GetInt(key, 0) == 0;
                if (unlockItem && !init)
                {
                    PlayerPrefs.SetInt(key, 1);
                }
            }
            
            if (unlockItem)
            {
                if (init)
                {
                    energyLocked.SetActive(true);
                }
                else
                {
                    eneryAni.Play("Game_energy_unlock");
                }
            }
            else
            {
                energyLocked.SetActive(!meetLevelRestriction);
            }
        }

        /// <summary>
        /// Redraws the counter, goal slots and energy bar from the current runtime, in that order.
        /// </summary>
        public void UpdateNewLevel()
        {
            MoveChanged();
            InitTarget();
            UpdateEnergy();
        }

        /// <summary>
        /// Shows the dialog and opens the goal preview on top; the energy unlock check and the
        /// callback run only after the preview closes.
        /// </summary>
        public void AppearWithTargetDisplay(System.Action callback)
        {
            Appear(null);
            var dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Target_Display_Dialog") as ZM3GameTargetDisplayDialog;
            dialog.Init(_runtime, _controller.isEditor);
            dialog.ClosedEvent += () =>
            {
                CheckUnlockEnergy(false);
                GetEventComp().Send(GameEvents.GameTargetDisplayDialogClosed.Create());
                callback?.Invoke();
            };
        }
        
        /// <summary>
        /// Builds one button per booster entry whose Id starts with "in", sorted by Order
        /// ascending. Any introHighlights entry whose boosterName matches an Id gets intro
        /// components added to the button or to sub-booster 0 or 1.
        /// </summary>
        private void InitBooster()
        {
            List<ZTableBooster.Entry> boosters = ZTableManager.Instance.GetBooster().entries;
            List<ZTableBooster.Entry> items = new List<ZTableBooster.Entry>();
            for (int i = 0; i < boosters.Count; i++)
            {
                if (boosters[i].Id.StartsWith("in"))
                {
                    items.Add(boosters[i]);
                }
            }
            items.Sort((A, B) => A.Order - B.Order);

            for (int i = 0; i < items.Count; ++i)
            {
                // Creates a button only when the list does not already have one for this index.
                if (i >= boosterBtnList.Count)
                {
                    var go = Instantiate(boosterTemplate.gameObject, boosterGrid);
                    var item = go.GetComponent<ZM3BoosterBtn>();
                    go.gameObject.SetActive(true);
                    boosterBtnList.Add(item);
                }
                for (int j = 0; j < introHighlights.Length; j++)
                {
                    if (introHighlights[j].boosterName == items[i].Id)
                    {
                        GameObject targetObj;
                        if (introHighlights[j].type == BoosterPositionType.MAIN)
                        {
                            targetObj = boosterBtnList[i].gameObject;
                        }
                        else if (introHighlights[j].type == BoosterPositionType.SUB_1)
                        {
                            targetObj = boosterBtnList[i].GetSubBooster(0);
                        }
                        else
                        {
                            targetObj = boosterBtnList[i].GetSubBooster(1);
                        }

                        var highlight = targetObj.GetOrAddComponent<ZIntroHighlight>();
                        var target = targetObj.GetOrAddComponent<ZIntroTargetButton>();
                        // The highlight gets its own copy of the steps, while the target button is
                        // given introSteps itself.
                        var bingSteps = new List<string>();
                        foreach (string step in introHighlights[j].introSteps)
                        {
                            bingSteps.Add(step);
                        }
                        highlight.bindIntroSteps = bingSteps;
                        target.bindIntroSteps = introHighlights[j].introSteps;
                    }
                }
                boosterBtnList[i].Init(this, items[i], _controller.isEditor);
            }
        }

        /// <summary>
        /// Linear search; returns null when no button has that id.
        /// </summary>
        private ZM3BoosterBtn GetBoosterBtnById(string id)
        {
            for (int i = 0; i < boosterBtnList.Count; i++)
            {
                if (boosterBtnList[i].boosterId == id)
                {
                    return boosterBtnList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Ends the booster on its button, if found. On failure it shows a translated tip for the
        /// one-erase, line-erase and bomb boosters.
        /// </summary>
        public void FinishBooster(string boosterId, bool success)
        {
            var bc = GetBoosterBtnById(boosterId);
            if (bc != null)
                bc.FinishBooster();

            if (!success)
            {
                string tipStr = string.Empty;
                if (boosterId == "in_one_erase" || boosterId == "in_line_erase")
                {
                    tipStr = "TID_CODE_ONE_INCORRECT_USE";
                }
                else if (boosterId == "in_bomb_set")
                {
                    tipStr = "TID_CODE_BOMB_INCORRECT_USE";
                }
                
                tipStr = Singleton<ZLocalizationManager>.Instance.Translate(tipStr);
                Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(tipStr));

            }
        }

        /// <summary>
        /// If an add was recorded in from and the object is active, animates from it; otherwise
        /// writes the current moves left, or seconds left rounded up, directly.
        /// </summary>
        private void MoveChanged()
        {
            if (from >= 0 && gameObject.activeSelf)
            {
                if (_moveCoroutine != null)
                    StopCoroutine(_moveCoroutine);
                // The coroutine body up to its first yield runs inside StartCoroutine, so it still
                // reads from before it is reset to -1 below.
                _moveCoroutine = StartCoroutine(UpdateMove(from));
                from = -1;
            }
            else
            {
                int num = 0;
                if (_runtime.mode == ZMapMode.MOVE)
                {
                    num = _runtime.moveLeft;
                }
                else if (_runtime.mode == ZMapMode.TIME)
                {
                    num = Mathf.CeilToInt(_runtime.timeLeft);
                }

                SetMoveText(num);
            }
        }

        /// <summary>
        /// Counter value captured before moves or time were added; -1 means no pending add.
        /// </summary>
        private int from = -1;
        /// <summary>
        /// Counts the label up from fromValue to the runtime's current value, one tick per 0.15 s
        /// with a particle burst and sound. Move example: 3 to 8 gives 5 ticks showing 3,4,5,6,7,
        /// then 8. Time mode uses (to - from) * 0.03 s split into 0.15 s ticks, so 10 to 40 seconds
        /// takes about six ticks, with values interpolated between the ends.
        /// </summary>
        private IEnumerator UpdateMove(int fromValue)
        {
            int to = 0;
            float time = 0f;
            if (_runtime.mode == ZMapMode.MOVE)
            {
                to = _runtime.moveLeft;
                time = (to - from) * 0.15f;
            }
            else if (_runtime.mode == ZMapMode.TIME)
            {
                to = Mathf.CeilToInt(_runtime.timeLeft);
                time = (to - from) * 0.03f;
            }

            // A value that did not grow is written at once with no effect or sound.
            if (to <= fromValue)
            {
                SetMoveText(to);
                yield break;
            }
            
            float interval = 0.15f;
            int step = _runtime.mode == ZMapMode.MOVE ? to - from : (int)(time / interval);
            fxMove.SetActive(true);
            for (int i = 0; i < step; i++)
            {
                if (_runtime.mode == ZMapMode.MOVE)
                {
                    SetMoveText((i + fromValue));
                }
                else
                {
                    SetMoveText((int)Mathf.Lerp((float)fromValue, (float)to, (float)i / (float)step));
                }


                var ps = fxMove.GetComponent<ParticleSystem>();
                ps.Stop(true);
                ps.Play(true);
                GetEventComp().Send(GameEvents.PlaySound.Create("m_add_steps"));
                yield return new WaitForSeconds(interval);
            }
            // Lands exactly on the target value whatever the tick rounding was.
            SetMoveText(to);
        }

        /// <summary>
        /// Time mode formats seconds as minutes and zero-padded seconds: 125 gives "2 : 05".
        /// </summary>
        private void SetMoveText(int value)
        {
            if (_runtime.mode == ZMapMode.MOVE)
            {
                limitLabelMove.text = value.ToString();
            }
            else if (_runtime.mode == ZMapMode.TIME)
            {
                int totalSeconds = value;
                int minute = totalSeconds / 60;
                int sec = Mathf.Max(totalSeconds - minute * 60, 0);
                string str = string.Format("{0} : {1:D2}", minute, sec);
                limitLabelTime.text = str;
            }
        }
        
        /// <summary>
        /// Coin goals show only the coin counter, reset to 0. Otherwise every slot is hidden and
        /// goal i is shown in slot i, so targetsRealTime needs at least as many slots as there are
        /// goals.
        /// </summary>
        private void InitTarget()
        {
            bool isCoin = _runtime.goal.IsCoinGoal;
            targetGrid.SetActive(!isCoin);
            coinTarget.SetActive(isCoin);

            if (!isCoin)
            {
                var targets = _runtime.goal.targets;
                for (int i = 0; i < targetsRealTime.Length; i++)
                {
                    targetsRealTime[i].root.SetActive(false);
                }

                string dir = "Match3/Texture/elements/";

                for (int i = 0; i < targets.Length; i++)
                {
                    var target = targetsRealTime[i];
                    target.root.SetActive(true);
                    var entry = ZTableManager.Instance.GetM3GoalByID(targets[i].target);
                    if (entry != null && !string.IsNullOrEmpty(entry.Resource))
                    {
                        target.icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(dir + entry.Resource);
                         target.icon.transform.localScale = new Vector3(entry.Scale, entry.Scale, entry.Scale);
                    }
                    // displayNum holds the remaining count that IncreaseTargetDisplay counts down;
                    // a finished goal shows no number, only the reach mark.
                    int leftNum = targets[i].need - targets[i].current;
                    target.num.text = leftNum > 0 ? leftNum.ToString() : string.Empty;
                    targetsRealTime[i].displayNum = leftNum;
                    target.reach.SetActive(targets[i].isFinished());
                }
            }
            else
            {
                _coinLevelDisplayNum = 0;
                coinText.text = _coinLevelDisplayNum.ToString();
            }
        }

        /// <summary>
        /// Called once per collected item. If a goal kind appears more than once, the last matching
        /// index is used; kinds not in the goal are ignored.
        /// </summary>
        private void IncreaseTargetDisplay(ZLvTarget target)
        {
            var targets = _runtime.goal.targets;
            int index = -1;
            for (int i = 0; i < targets.Length; i++)
            {
                if(targets[i].target == target)
                    index = i;
            }

            if (index == -1)
                return;
            var realTarget = targets[index];
            if (target != ZLvTarget.COIN)
            {
                var targetUI = targetsRealTime[index];
                // Completion is read from the runtime goal, while the unfinished count is the
                // slot's own displayNum decreased by one per call, e.g. 4 remaining becomes 3.
                if (realTarget.isFinished())
                {
                    targetUI.reach.SetActive(true);
                    targetUI.num.text = string.Empty;
                    if (!targetSoundPlayed.ContainsKey(target))
                    {
                        targetSoundPlayed.Add(target, true);
                        GetEventComp().Send(GameEvents.PlaySound.Create("m_goal_finish"));
                    }
                }
                else
                {
                    targetsRealTime[index].displayNum -= 1;
                    targetUI.num.text = targetsRealTime[index].displayNum.ToString();
                    targetUI.reach.SetActive(false);
                }
            }
            else
            {
                _coinLevelDisplayNum++;
                // Each pickup counts as five coins: three pickups show 15.
                coinText.text = (_coinLevelDisplayNum * 5).ToString();
            }
        }

        /// <summary>
        /// World position that collected items fly to; a kind not among the goals falls back to
        /// slot 0.
        /// </summary>
        public Vector3 GetTargetPosition(ZLvTarget target)
        {
            if (target == ZLvTarget.COIN)
            {
                return coinTarget.transform.position;
            }
            
            int Index = 0;
            for (int i = 0; i < _runtime.goal.targets.Length; i++)
            {
                if (_runtime.goal.targets[i].target == target)
                {
                    Index = i;
                    break;
                }
            }
            return targetsRealTime[Index].icon.transform.position;
        }
        
        /// <summary>
        /// World-space size of the goal icon; coins use a fixed 128 by 128.
        /// </summary>
        public Vector2 GetTargetSize(ZLvTarget target)
        {
            if (target == ZLvTarget.COIN)
            {
                return new Vector2(128, 128);
            }

            int Index = 0;
            for (int i = 0; i < _runtime.goal.targets.Length; i++)
            {
                if (_runtime.goal.targets[i].target == target)
                {
                    Index = i;
                    break;
                }
            }

            Image goal = targetsRealTime[Index].icon;
            RectTransform rect = goal.GetComponent<RectTransform>();
            Vector3[] v = new Vector3[4];
            rect.GetWorldCorners(v);
            // GetWorldCorners puts bottom-left at 0 and top-right at 2, so their difference is
            // width and height.
            return new Vector2(v[2].x - v[0].x, v[2].y - v[0].y);
        }

        /// <summary>
        /// Animates the fill from its current amount to score / M3MaxEnergy capped at 1 over one
        /// second; score 30 of max 100 ends at 0.3. Killing the tween by id first stops an older
        /// fill animation from overwriting the new one.
        /// </summary>
        private void UpdateEnergy()
        {
            var score = _runtime.energyScore;
            int maxScore = ZTableManager.Instance.GetGameConfigByID(1).M3MaxEnergy;
            float from = energy.fillAmount;
            float to = Mathf.Min(1f, score * 1f/ maxScore);
            string eId = "UpdateEnergy";
            DOTween.Kill(eId);
            float t = 0f;
            DOTween.To(() => t, param => {
                float num = Mathf.Lerp(from, to, param);
                energy.fillAmount = num;
            }, 1f, 1f).SetId(eId).SetEase(Ease.OutSine);

            if (energyValue != null)
            {
                energyValue.text = _runtime.energyScore.ToString();
            }
        }

        /// <summary>
        /// Seconds after EnergyPrepare starts before the energy animation object is hidden.
        /// </summary>
        public readonly float ENERGY_PREPARE_TIME = 0.4f;
        public void EnergyPrepare()
        {
            // Turning the effect off and on restarts it even if it is already playing.
            energyPrepareEffect.SetActive(false);
            energyPrepareEffect.SetActive(true);
            energyAnim.Play("zhifeiji_A", PlayMode.StopAll);
            UpdateEnergy();
            this.Delay(ENERGY_PREPARE_TIME, () => { energyAnim.gameObject.SetActive(false); });
        }

        /// <summary>
        /// Reactivates the object EnergyPrepare hid and plays the second clip.
        /// </summary>
        public void EnergyEnd()
        {
            energyAnim.gameObject.SetActive(true);
            energyAnim.Play("zhifeiji_B", PlayMode.StopAll);
        }

        public void OnSetting()
        {
            var dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Settings_Dialog") as ZM3GameSettingsDialog;
            dialog.Init(_runtime);
        }

        /// <summary>
        /// A tap on the mask ends the selected booster as a success; nothing happens when none is
        /// set.
        /// </summary>
        public void OnMask()
        {
            if (!string.IsNullOrEmpty(boosterId))
                FinishBooster(boosterId, true);
        }

        /// <summary>
        /// Sizes maskArea to the board rectangle so the mask leaves only the board touchable.
        /// Corners 0, 1 and 3 are read as bottom-left, top-left and bottom-right; width and height
        /// are measured in maskArea's local space, and the position is set to the corners' world
        /// midpoint. The canvas sorting layer is set to "Default" until SetMaskDisable sets it back
        /// to "GameUI".
        /// </summary>
        public void SetBoosterMask()
        {
            canvas = GetCanvas();
            if (canvas != null)
            {
                canvas.sortingLayerName = "Default";
            }
            
            Vector3[] corners = this._controller.eraseMapBoard.GetMapBoardRect();
            float height;
            var LT = maskArea.InverseTransformPoint(corners[1]);
            height = LT.y - maskArea.InverseTransformPoint(corners[0]).y;
            float width;
            var RB = maskArea.InverseTransformPoint(corners[3]);
            width = RB.x - maskArea.InverseTransformPoint(corners[0]).x;
            maskArea.position = new Vector3(corners[0].x / 2f + corners[3].x / 2f, corners[0].y / 2f + corners[1].y / 2f);
            maskArea.sizeDelta = new Vector2(width, height);

            mask.TouchableArea = maskArea;
            mask.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the mask with no touchable rectangle set.
        /// </summary>
        public void SetExpandMask()
        {
            mask.gameObject.SetActive(true);
            mask.TouchableArea = null;
        }

        public void SetMaskDisable()
        {
            canvas = GetCanvas();
            if (canvas != null)
            {
                canvas.sortingLayerName = "GameUI";
            }
            mask.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets the mask on every booster button except the one with the given id.
        /// </summary>
        public void SetOtherBoosterMask(string id, bool enable)
        {
            for (int i = 0; i < boosterBtnList.Count; i++)
            {
                if (boosterBtnList[i].boosterId != id)
                    boosterBtnList[i].SetMask(enable);
            }
        }

        public void SetBoosterGuidPage(ZTableBooster.Entry entry, bool enable)
        {
            guidPage.gameObject.SetActive(enable);
            if (enable) guidPage.Init(entry);
        }

        /// <summary>
        /// Pauses the level whenever another dialog covers this one.
        /// </summary>
        public override void OnLoseTop()
        {
            base.OnLoseTop();
            if (_controller != null)
                _controller.Pause(true);
        }

        /// <summary>
        /// Resumes on regaining the top, except while _boosterButtonPressed is set.
        /// </summary>
        public override void OnBecomeTop()
        {
            base.OnBecomeTop();
            if (_controller != null && !_boosterButtonPressed)
                _controller.Resume();
        }

        /// <summary>
        /// Looks up the Canvas on this object once and caches it for the mask methods.
        /// </summary>
        private Canvas GetCanvas()
        {
            if (canvas == null)
                canvas = GetComponent<Canvas>();
            return canvas;
        }
    }
}
