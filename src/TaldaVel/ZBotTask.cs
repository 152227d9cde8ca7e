/*
 * Plays a level without user input, driven by ZBotAI. The constructor builds the map, runtime data
 * and erase flow, registering this object as the flow's listener. Run starts the flow and ticks
 * its timeline in a loop, asking the AI for a move whenever the flow calls WaitForInput, until
 * EraseEnd marks the run ended. Score and outcome are read after Run returns.
 */
using UnityEngine;

namespace TaldaVel
{
	public class ZBotTask : IEraseFlowListener
    {
        private static ZPredefinedAnim _prefefinedAnim = new ZPredefinedAnim(null, true);

        private ZEraseMapData _mapData;
		private ZAnimationPlayer _player;

		private ZEraseRuntimeData _runtimeData;
		private ZEraseFlow _eraseFlow;
        private ZEraseMap _eraseMap;
		private ZBotAI _ai;

		private bool _isWaitingForInput;
		private bool _isEnded;
		private bool _isSuccess;

		public ZBotTask(ZEraseMapData mapData, string[] boosters)
		{
			_mapData = mapData;
			_player = GameUtils.GetOrAddComponent<ZAnimationPlayer>(Singleton<ZEraseManager>.Instance.gameObject);

            _eraseMap = new ZEraseMap(_mapData, null);
            _runtimeData = new ZEraseRuntimeData(0, new ZEraseMapData[] { _mapData }, boosters, null);
			_eraseFlow = new ZEraseFlow(_runtimeData, _prefefinedAnim, _player, this);

			_ai = new ZBotAI();
		}

        public bool isSuccess
        {
            get { return _isSuccess; }
        }

		public int score { get; private set; }

		public float leftMoveOrTime
		{
			get
			{
				if(_runtimeData.mode == ZMapMode.MOVE)
				{
					return _runtimeData.moveLeft;
				}
                return _runtimeData.timeLeft;
			}
		}

		public void Run()
		{
			_eraseFlow.Start(_eraseMap, true);
			_ai.Init(_eraseFlow);
			_isEnded = false;
			// The timeline is ticked synchronously. The loop exits only when EraseEnd is called
			// during a tick, or when the AI has no move.
			while (!_isEnded)
			{
				_eraseFlow.timeline.Tick();

				if (_isWaitingForInput)
				{
					var aiMove = _ai.GetMove();
					if (aiMove == null)
					{
						// Leaves with _isEnded still false, so isSuccess and score keep their
						// previous values.
						return;
					}
					if (aiMove.type == ZBotAI.AIMoveType.SWAP)
					{
						_eraseFlow.Swap(aiMove.coFrom, aiMove.coTo);
					}
					else
					{
						_eraseFlow.Tap(aiMove.coFrom);
					}
					_isWaitingForInput = false;
				}
			}
		}

        public void EraseEnd(EraseEndType type)
        {
            _isEnded = true;
            // Any end type other than FAILED counts as success.
            _isSuccess = !(type == EraseEndType.FAILED);
			score = _runtimeData.levelScore;
        }

        public void WaitForInput()
        {
            _isWaitingForInput = true;
        }

    }
}
