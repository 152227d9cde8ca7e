/*
 * Holds the live state of one level run, which can span several pages of map data, the last being
 * the main page. The constructor loads page 0, and NextPage steps forward through the pages. Each
 * LoadPage resets the goal, the move or time budget and the per-page scores. During play, DoMove,
 * DecreaseTime and CostMoveOrTime spend the budget, and AddMove and AddTime refill it.
 * IsLevelEnded reports exhaustion or an explicit End, and the bonus methods turn leftover budget
 * into bonus steps. Three events notify listeners of budget, level score and energy score changes,
 * and Start and End stamp times only on the first and main pages.
 */
using System;

namespace TaldaVel
{
    public class ZEraseRuntimeData
    {
        
        /// <summary>
        /// INIT is the default until Start. Start and Restart both set RUNNING, and End sets ENDED,
        /// which IsLevelEnded treats as ended whatever budget remains.
        /// </summary>
        public enum State { INIT,  RUNNING, ENDED, }
        
		string _uuid;
		int _startTime;
		int _endTime;
		
        ZEraseMapData[] _mapDatas;
        ZEraseMapExtraData _extraMapData;
        int _currentPage;
        State _state;

        int _levelId;
        ZEraseGoal _goal;

        /// <summary>
        /// Seconds in TIME mode. Each page load also seeds it from the map's limit in MOVE mode,
        /// but the MOVE-mode branches below leave it untouched.
        /// </summary>
        float _timeLeft;
        int _moveLeft;
        int _levelScore;
        int _energyScore;
        int _bonusScore;
        /// <summary>
        /// Coin reward multiplier, starting at 1. The completion dialogs check for values above 1.
        /// </summary>
        int _glodMultiply = 1;
        int _combineSpecial;
        int _bonusTimeSpecial;

        int _buyContinueTimes = 0;
        int _watchedRvTimes = 0;

        int _gemCost = 0;

        int _successMoveLeft = 0;
        int _successTimeLeft = 0;

        string[] _usedItems;

        public event Action MoveChangeEvent;
        public event Action ScoreUpdateEvent;
        public event Action EnergyScoreUpdateEvent;

        /// <summary>
        /// Seconds of remaining time that make up one bonus step in TIME mode, shared by
        /// DoBonusOnce and GetBonusStep.
        /// </summary>
        const int Bonus_Time_Scale = 3;

        public ZEraseRuntimeData(int levelId, ZEraseMapData[] mapDatas, string[] usedItems, ZEraseMapExtraData extraMapData)
        {
            _levelId = levelId;
            _mapDatas = mapDatas;
            _usedItems = usedItems;
            _extraMapData = extraMapData;
            _goal = new ZEraseGoal();
            // Page 0 is loaded at once so that mapData, goal and the budgets are set before any
            // caller uses them. No listener can be subscribed yet, so the events raised here reach
            // nobody.
            LoadPage(0);
        }

		public string UUID { get { return _uuid; }}
		public int startTime { get { return _startTime; }}
		public int endTime { get { return _endTime; }}
		
		/// <summary>
		/// With an empty array, LoadPage(0) returns early and this indexer throws on index 0.
		/// </summary>
		public ZEraseMapData mapData { get { return _mapDatas[_currentPage]; }}
        public ZEraseMapData[] mapDatas{ get { return _mapDatas;}}

        public ZEraseMapExtraData extraMapData { get { return _extraMapData; } }
		
		public ZMapMode mode { get { return mapData.mode; }}

		public int levelId { get { return _levelId; } }
		public void increaseContinueTimes() { _buyContinueTimes++; }
		public int ContinueTimes { get { return _buyContinueTimes; } } 

		public void increaseWatchedRvTimes() { _watchedRvTimes++; }
		/// <summary>
		/// Allows one rewarded-video watch per run in either mode, counted by
		/// increaseWatchedRvTimes.
		/// </summary>
		public bool canWatchRv() {
			int limit = 1;	
			if (mode == ZMapMode.TIME)
				limit = 1;
			return _watchedRvTimes < limit;
		}

		public int glodMultiply { get { return _glodMultiply; } set { _glodMultiply = value; } }
		public float timeLeft { get { return _timeLeft; } }
		public int moveLeft { get { return _moveLeft; } }
		public ZEraseGoal goal { get { return _goal; } }
		public int levelScore { get { return _levelScore; } }
		public int energyScore { get { return _energyScore; } }

        public string[] usedItems { get { return _usedItems; } }

        public int currentPage { get {return _currentPage; }}
        public int totalPage { get { return _mapDatas.Length; } }
        /// <summary>
        /// The last page is the main page, so a three-page level is on its main page at index 2.
        /// </summary>
        public bool isInMainPage { get { return currentPage == totalPage - 1; }}
        /// <summary>
        /// Out-of-range pages are ignored and leave all state as it was. Otherwise the map's limit
        /// seeds both budgets, so limit 30 gives 30 moves or 30 seconds. Bonus score, gem cost and
        /// the continue and RV counters are not reset here, so they accumulate across pages.
        /// </summary>
        public void LoadPage(int p)
        {
            if (p < 0) return;
            if (p >= totalPage) return;
            _currentPage = p;
            _goal.Load(mapData);
            _moveLeft = mapData.limit;
            _timeLeft = _moveLeft;
            _levelScore = 0;
            _energyScore = 0;
            _combineSpecial = 0;
            _bonusTimeSpecial = 0;
            if(this.MoveChangeEvent != null)
            {
                this.MoveChangeEvent();
            }
            if(this.ScoreUpdateEvent != null)
            {
                this.ScoreUpdateEvent();
            }
        }

		/// <summary>
		/// Level score raises ScoreUpdateEvent, energy score raises EnergyScoreUpdateEvent, and
		/// bonus score raises no event at all.
		/// </summary>
		public void IncreaseLevelScore(int score) {
			this._levelScore += score;
            ScoreUpdated();
		}
		public void IncreaseScore(int score) {
            _energyScore += score;
			if (this.EnergyScoreUpdateEvent != null)
				this.EnergyScoreUpdateEvent();
		}
        public void IncreaseBonusScore(int score) {
			this._bonusScore += score;
		}
		public void ClearEnergyScore () {
            this._energyScore = 0;
		}
	    
		/// <summary>
		/// The start time is stamped only on page 0, so calling Start again on a later page keeps
		/// the first stamp.
		/// </summary>
		public void Start() {
            _state = State.RUNNING;
			if(_currentPage==0)
				_startTime = ZTimeUtils.GetLocalStableTime();
        }

        public bool HasNextPage()
        {
            return currentPage < totalPage - 1;
        }
        public bool NextPage()
        {
            if(_currentPage<totalPage-1)
            {
                LoadPage(_currentPage+1);
                return true;
            }
            return false;
        }
        public void Restart()
        {
            _state = State.RUNNING;
        }
        /// <summary>
        /// The end time is stamped only on the main page; ending an earlier page only sets ENDED.
        /// </summary>
        public void End()
        {
			if(isInMainPage)
				_endTime = ZTimeUtils.GetLocalStableTime();
            _state = State.ENDED;
		}

        /// <summary>
        /// Every special adds to _combineSpecial, and those made in bonus time also add to
        /// _bonusTimeSpecial, so for non-negative n the latter never exceeds the former.
        /// </summary>
        public void IncreaseSpecial (int n, bool isBounseTime)
        {
            _combineSpecial += n;
            if (isBounseTime)
            {
                _bonusTimeSpecial += n;
            }
        }

        /// <summary>
        /// Clamped at 1 rather than 0, so a cost alone never exhausts the budget: 2 moves minus 5
        /// leaves 1.
        /// </summary>
        public void CostMoveOrTime(int value)
        {
            if (mode == ZMapMode.MOVE)
            {
                _moveLeft = Math.Max(1, _moveLeft - value);
            }
            else
            {
                _timeLeft = Math.Max(1, _timeLeft - value);
            }
            if (this.MoveChangeEvent != null)
                this.MoveChangeEvent.Invoke();
        }

        public void AddMove(int move)
        {
            _moveLeft += move;
            if (this.MoveChangeEvent != null)
                this.MoveChangeEvent.Invoke();
        }

        public void AddTime(int time)
        {
            _timeLeft += time;
            if (this.MoveChangeEvent != null)
                this.MoveChangeEvent.Invoke();
        }

        /// <summary>
        /// Only MOVE mode spends a move. It is floored at 0, after which IsLevelEnded reports true.
        /// </summary>
        public void DoMove()
        {
            if (mode == ZMapMode.MOVE)
            {
                _moveLeft = Math.Max(_moveLeft - 1, 0);
                if (this.MoveChangeEvent != null)
                    this.MoveChangeEvent();
            }
        }
        /// <summary>
        /// When time runs out, it is pinned just below zero, and IsLevelEnded's &lt;= 0 test is
        /// met.
        /// </summary>
        public void DecreaseTime(float dt)
        {
            if (mode == ZMapMode.TIME)
            {
                _timeLeft = _timeLeft - dt;
                if (_timeLeft <= 0)
                {
                    _timeLeft = -0.000001f;
                }
                if (this.MoveChangeEvent != null)
                    this.MoveChangeEvent();
            }
        }

        public void ScoreUpdated()
        {
            if (this.ScoreUpdateEvent != null)
                this.ScoreUpdateEvent();
        }

        public bool IsLevelEnded()
        {
            if (_state == State.ENDED)
            {
                return true;
            }
            if (mode == ZMapMode.MOVE)
            {
                return _moveLeft <= 0;
            }
            return _timeLeft <= 0;
        }

        /// <summary>
        /// Fraction of the page's budget left, e.g. 12 of 30 moves gives 0.4. AddMove or AddTime
        /// can push it above 1.
        /// </summary>
        public float GetMoveOrTimeProcess()
        {
            if (mode == ZMapMode.MOVE)
            {
                return (float) _moveLeft / (float) mapData.limit;
            }
            return _timeLeft / (float) mapData.limit;
        }

        public bool hasEnded { get { return _state == State.ENDED; } }

        /// <summary>
        /// Each call spends one bonus step: one move, or Bonus_Time_Scale seconds, floored at 0.
        /// </summary>
        public void DoBonusOnce()
        {
            if (mode == ZMapMode.MOVE)
            {
                _moveLeft = Math.Max(_moveLeft - 1, 0);
                if (this.MoveChangeEvent != null)
                    this.MoveChangeEvent();
            }
            else
            {
                _timeLeft = UnityEngine.Mathf.Max(0, _timeLeft - Bonus_Time_Scale);
                if (this.MoveChangeEvent != null)
                    this.MoveChangeEvent();
            }
        }

        /// <summary>
        /// Remaining bonus steps. In TIME mode, 10 seconds gives RoundToInt(3.33) = 3, and 10.5
        /// seconds gives RoundToInt(3.5) = 4, since Unity rounds halves to even.
        /// </summary>
        public int GetBonusStep()
        {
            if (mode == ZMapMode.MOVE)
            {
                return _moveLeft;
            }
            return UnityEngine.Mathf.RoundToInt(_timeLeft / Bonus_Time_Scale);
        }

        public int bonusScore { get { return _bonusScore; } }
        public int bonusTimeSpecial { get { return _bonusTimeSpecial; } }
        public int combineSpecial { get { return _combineSpecial;  } }


        public int gemCost { get { return _gemCost; } }
        public void CostGemInGame(int value)
        {
            _gemCost = _gemCost + value;
        }

        public int successMoveLeft { get { return _successMoveLeft; } }
        public int successTimeLeft { get { return _successTimeLeft; } }
        /// <summary>
        /// Snapshots the budget left at success for the current mode only. Time is truncated, so
        /// 4.7 seconds records 4.
        /// </summary>
        public void RecordLevelSuccess()
        {
            if (mode == ZMapMode.MOVE)
            {
                _successMoveLeft = _moveLeft;
            }
            else
            {
                _successTimeLeft = (int)_timeLeft;
            }
        }
    }    
}
