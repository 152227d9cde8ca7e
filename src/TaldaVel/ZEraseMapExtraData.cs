/*
 * Boosts the drop weights of a level's ordinary elements when level protection is switched on.
 * OpenProtect reads the first creator's element weights and takes a guaranteed count from a game
 * config entry. It prefers elements that match the level's targets, and stores each chosen
 * element's raised weight in defaultDropWeightModify for other code to read.
 */
using System.Collections.Generic;

namespace TaldaVel
{
	public class ZEraseMapExtraData
	{
		Dictionary<ZElementName, int> _defaultDropWeightModify;
		ZEraseMapData _mapData;
		bool _hasLevelProtect;

		public ZEraseMapExtraData(ZEraseMapData mapData)
		{
			_mapData = mapData;
			_defaultDropWeightModify = new Dictionary<ZElementName, int>();
		}

		public Dictionary<ZElementName, int> defaultDropWeightModify { get { return _defaultDropWeightModify; } }
		public bool hasLevelProtect { get { return _hasLevelProtect; } }

		/// <summary>
		/// 打开经典关卡保护机制
		/// </summary>
		public void OpenProtect()
		{
			// hasLevelProtect becomes true even when the method returns early below with no
			// weights recorded.
			_hasLevelProtect = true;

			var odds = new List<ZElementName>();
			var weights = new List<int>();
			// Requires at least one creator; only the first creator's element table is read.
			var creator = _mapData.creators[0];
			var keyValues = creator.elements;
			foreach (var key in keyValues)
			{
				var name = GameUtils.ParseEnum<ZElementName>(key.k);
				if (ZEraseDefine.IsNormalElement(name) && key.v > 0)
				{
					odds.Add(name);
					weights.Add(key.v);
				}
			}
			var elementLen = odds.Count;
			if (elementLen > 0)
			{
				var guarantee = 0;
				var itemGameConfig = ZTableManager.Instance.GetGameConfigByID(1);
				// Which config field is used depends on how many ordinary elements have a positive
				// weight: 5, 6, or any other count.
				if (elementLen == 5)
				{
					guarantee = itemGameConfig.M35ElementsChange;
				}
				else if (elementLen == 6)
				{
					guarantee = itemGameConfig.M36ElementsChange;
				}
				else
				{
					guarantee = itemGameConfig.M34ElementsChange;
				}
				// Clamped so it never exceeds the number of candidates; for example, a value of 4
				// with 3 candidates gives 3.
				guarantee = System.Math.Min(guarantee, elementLen);

				if (guarantee <= 0)
				{
					return;
				}
				else
				{
					var levelTargets = new List<ZLvTarget>();
					foreach (var target in _mapData.targets)
					{
						var levelTarget = GameUtils.ParseEnum<ZLvTarget>(target.name);
						levelTargets.Add(levelTarget);
					}

					var shouleOpenIndexs = new List<int>();
					var shouleNoOpenIndexs = new List<int>();
					for (int i = 0; i < elementLen; i++)
					{
						var exeltarget = ZTargetHelper.GetTarget(odds[i]);
						if (levelTargets.Contains(exeltarget))
						{
							shouleOpenIndexs.Add(i);
						}
						else
						{
							shouleNoOpenIndexs.Add(i);
						}
					}

					// Target elements keep creator order, so if there are more of them than
					// guarantee, only the first guarantee ones are boosted.
					if (shouleOpenIndexs.Count < guarantee)//挑目标的不够
					{
						// 从剩余的不是目标的元素随机找几个去填充
						var noOpenArr = shouleNoOpenIndexs.ToArray();
						GameUtils.ArrayShuffle(noOpenArr);

						var leftLen = guarantee - shouleOpenIndexs.Count;
						for (int i = 0; i < leftLen; i++)
						{
							// The shuffled array always has enough entries here, because guarantee
							// was clamped to elementLen.
							shouleOpenIndexs.Add(noOpenArr[i]);
						}
					}

					var modifyRadio = itemGameConfig.M3DropWeightRatio;
					for (int i = 0; i < guarantee; i++)
					{
						var name = odds[shouleOpenIndexs[i]];
						var weight = weights[shouleOpenIndexs[i]];
						// With weight 10 and a ratio of 2, this stores 30. Dictionary.Add throws
						// on an existing key, so a second call on the same instance fails for
						// names already stored.
						_defaultDropWeightModify.Add(name, weight * (1 + modifyRadio));
					}

				}

			}
		}
	}

}
