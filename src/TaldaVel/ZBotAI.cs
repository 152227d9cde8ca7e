/*
 * Chooses a move for an automated player. GetMove lists every available tap and swap together with
 * its simulated response, then passes them through a fixed chain of decision steps. Each step
 * either settles on a final move and returns true, or narrows flow.moves for the next step. Init
 * must be called with the erase flow first, since the map, runtime and bundle the AI reads come
 * from it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
	public class ZBotAI
	{
		public enum AIMoveType
		{
			SWAP,
			TAP
		}

		public class AIMove
		{
			public AIMoveType type;
			public ZEraseMsgResponse msgRsp;
			public ZCoordinate coFrom;
			public ZCoordinate coTo;
		}

		/// <summary>
		/// Order matters: a step that returns false may have replaced flow.moves, so later steps
		/// see only the moves that survived it.
		/// </summary>
		private static readonly ZAiDecision.AiDecisionType[] decisionSequence = { 
            ZAiDecision.AiDecisionType.SPECIAL_SWAP,
            ZAiDecision.AiDecisionType.MERGE_OR_TARGET,
            ZAiDecision.AiDecisionType.OBSTACLE,
            ZAiDecision.AiDecisionType.FALL_BACK 
		};

		private ZEraseMap _eraseMap;
		private ZEraseRuntimeData _eraseRuntime;
		private static ZPredefinedAnim _prefefinedAnim = new ZPredefinedAnim(null, false);
		/// <summary>
		/// Only right and top neighbours are tried, so each adjacent pair is visited once during
		/// the grid scan.
		/// </summary>
		private static ZDirection[] Check_Directions = new ZDirection[] { ZDirection.RIGHT, ZDirection.TOP };
		
		private ZAiDecisionFlow _aiFlow = new ZAiDecisionFlow();
		private ZEraseFlow _bundle;

		private bool _isInBonusMode;
		private uint _operationBlockCount;

		public ZBotAI()
		{

		}

		public ZEraseRuntimeData runtime
		{
			get { return _eraseRuntime; }
		}

		public ZEraseMap eraseMap
		{
			get { return _eraseMap; }
		}

		public ZPredefinedAnim prefinedAnim
		{
			get { return _prefefinedAnim; }
		}

		public bool isInBonusMode
		{
			get { return _isInBonusMode; }
		}

		public uint operationBlockCount
		{
			get
			{
				return _operationBlockCount;
			}
			set
			{
				_operationBlockCount = value;
			}
		}

		public bool operatableWhileSegmentsNotEmpty
		{
			get
			{
				return _operationBlockCount == 0;
			}
		}

		public void Init(ZEraseFlow bundle)
		{
			_bundle = bundle;
			_eraseRuntime = bundle.runtime;
			_eraseMap = bundle.eraseMap;
			_isInBonusMode = bundle.isInBonusMode;
		}

		public AIMove GetMove()
		{
			_aiFlow.Clear();
			_aiFlow.moves = AllPossibleMoves();

			foreach(var dt in decisionSequence)
			{
				var decision = ZAiDecision.GetDecision(dt);
				if(decision.MakeDecision(_aiFlow, _bundle))
				{
					return _aiFlow.finalMove;
				}
			}

			// Reached when no step returns true.
			return null;
		}
		
		/// <summary>
		/// Swaps are simulated on the live map. The map is swapped, patterns formed around both
		/// elements are found and turned into messages, ZSwapOverUtil.DoSwap builds the response,
		/// and "swap" messages are delivered to their targets. Every path then swaps the map back.
		/// An invalid swap is dropped; an irreversible one is recorded in both directions.
		/// </summary>
		private List<AIMove> AllPossibleMoves()
		{
			List<AIMove> moves = new List<AIMove> ();
			for (int x = 0; x < _eraseMap.width; x++)
			{
				for (int y = 0; y < _eraseMap.height; y++)
				{
					ZCoordinate co = new ZCoordinate(x, y);
					ZEraseCell cell = _eraseMap.GetCell(co);
					if(cell == null)
					{
						continue;
					}
					// A cell that answers "double_tap" gives a tap move, simulated with a fresh
					// response object.
					var tapEle = cell.MsgResponseTarget("double_tap", ZCellShape.CENTER);
					if (tapEle != null)
					{
						var rsp = ZMsgUtil.SendMsg(tapEle, ZPatternHelper.DoubleTapPattern(co), _bundle, new ZEraseMsgResponse());
						moves.Add(new AIMove {
							type = AIMoveType.TAP, 
							coFrom = co, 
							msgRsp = rsp});
					}

					ZEraseElement eleA = _eraseMap.GetElementOrEmpty(co, ZElementLayer.OBJECT, ZCellShape.CENTER);
					foreach (var dir in Check_Directions)
					{
						ZCoordinate co2 = co + dir;
						if (_eraseMap.CanSwap(co, co2))
						{
							ZEraseElement eleB = _eraseMap.GetElementOrEmpty(co2, ZElementLayer.OBJECT, ZCellShape.CENTER);
							if (eleB != null)
							{
								_eraseMap.SwapElement(co, co2);
								var patterns = ZPatternUtil.FindErasePatterns(_eraseMap, new ZEraseElement[] { eleA, eleB });
								var patternMsgs = ZPatternHelper.PatternMsgs(_eraseMap, patterns);
								var msgRspA = ZSwapOverUtil.DoSwap(eleA, eleB, patternMsgs.ToArray(), _bundle, new ZEraseMsgResponse());
								var msgs = msgRspA.patterns.ToArray();
								foreach (var msg in msgs)
								{
									if (msg.msg.Equals("swap"))
									{
										foreach (var co_m in msg.elements)
										{
											var cell_m = _eraseMap.GetCell(co_m);
											if (cell_m != null)
											{
												var ele_m = cell_m.MsgTarget(msg.msg, ZCellShape.CENTER);
												if (ele_m != null)
												{
													ZMsgUtil.SendMsg(ele_m, msg, _bundle, msgRspA);
												}
											}
										}
									}
								}
								if (msgRspA.swapType == ZEraseMsgResponse.SwapType.INVAILD)
								{
									_eraseMap.SwapElement(co, co2);
								}
								else
								{
									if (msgRspA.swapType == ZEraseMsgResponse.SwapType.IRREVERSIBLE)
									{
										// The reverse order (eleB onto eleA) is evaluated while
										// the map is still swapped, then the map is restored. It
										// is added as its own move from co2 to co, before the
										// forward move.
										var msgRspB = ZSwapOverUtil.DoSwap(eleB, eleA, patternMsgs.ToArray(), _bundle, new ZEraseMsgResponse());
										_eraseMap.SwapElement(co, co2);
										moves.Add(new AIMove
										{
											type = AIMoveType.SWAP,
											coFrom = co2,
											coTo = co,
											msgRsp = msgRspB
										});
									}
									else
									{
										_eraseMap.SwapElement(co, co2);
									}
									moves.Add(new AIMove
									{
										type = AIMoveType.SWAP,
										coFrom = co,
										coTo = co2,
										msgRsp = msgRspA
									});
								}
							}
						}
					}
				}
			}
			return moves;
		}
	}
}
