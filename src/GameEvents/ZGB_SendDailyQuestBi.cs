/*
 * Event recording a daily quest with seven integers: quest id and type, activity before and after,
 * reward gems, and daily and weekly activity. Create takes all seven by position in that exact
 * order, so swapping two int arguments still compiles without warning.
 */
using UnityEngine;

namespace GameEvents
{
	public class ZGB_SendDailyQuestBi : ZGameEventBase<ZGB_SendDailyQuestBi>
	{
		public int    questId; 
		public int    questType;   
		public int    beforeActivity; 
		public int    afterActivity; 
		public int    rewardGem; 
		public int    dailyActivity;
		public int    weeklyActivity;

		/**
         * Factory method.
         */
		public static ZGB_SendDailyQuestBi Create (int    questId, 
			int    questType,   
			int    beforeActivity, 
			int    afterActivity, 
			int    rewardGem, 
			int    dailyActivity,
			int weeklyActivity) 
		{
			var evt          = ZGB_SendDailyQuestBi.Create();
			evt.questId         = questId;
			evt.questType       = questType;
			evt.beforeActivity  = beforeActivity;
			evt.afterActivity   = afterActivity;
			evt.rewardGem       = rewardGem;
			evt.dailyActivity   = dailyActivity;
			evt.weeklyActivity  = weeklyActivity;
            return evt;
		}
	}
}
