/*
 * Event recording a level settlement: success, play time, coin award, moves left and the award for
 * them, energy and coins afterward as longs, the level start time, a flag string and easy mode.
 * Create takes ten arguments by position in field order, so neighbouring int arguments such as
 * coinAward, moveLeft and moveLeftAward can be swapped without any compile error.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendSettleLevelBi : ZGameEventBase<ZGB_SendSettleLevelBi>
	{
		public bool success;
		public int playTime;
		public int coinAward;
		public int moveLeft;
		public int moveLeftAward;
		public long energyAfter;
		public long coinAfter;
		public int levelStartTime;
	    public string flag;
	    public bool easyMode;

		/**
         * Factory method.
         */
		public static ZGB_SendSettleLevelBi Create (bool success, int playTime, int coinAward, int moveLeft, int moveLeftAward, long energyAfter,
			long coinAfter, int levelStartTime,string flag,bool easyMode) 
		{
			var evt              = ZGB_SendSettleLevelBi.Create();
			evt.success          = success;
			evt.playTime         = playTime;
			evt.coinAward        = coinAward;
			evt.moveLeft         = moveLeft;
			evt.moveLeftAward    = moveLeftAward;
			evt.energyAfter      = energyAfter;
			evt.coinAfter        = coinAfter;
			evt.levelStartTime   = levelStartTime;

		    evt.flag = flag;
		    evt.easyMode = easyMode;
			return evt;
		}
	}
}
