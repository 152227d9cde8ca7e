/*
 * Holds the player's match-3 save state in four fields marked ZUserDataField, which the serializer
 * reads in FromJson and writes in ToJson. Every method that changes state calls NotifyDataChange
 * on the owning user data afterwards, so the owner learns that something needs saving. Booster
 * adds and spends also raise BoosterChangeEvent with the signed change. Ids and levels never
 * stored read as zero.
 */
using System;
using System.Collections.Generic;

namespace TaldaVel
{
	/// <summary>
	/// Saved match-3 data: booster counts and unlocks, levels won, and fails per level.
	/// </summary>
	public class ZM3UserData : IJsonUserData
	{
		private ZUserData _userData;
		private ZUserDataSerializer<ZM3UserData> _serializer;

		/// <summary>
		/// Booster id to count held; GetBoosterCount turns a missing id into 0.
		/// </summary>
		[ZUserDataField] private Dictionary<string, int> _boosterCounts = new Dictionary<string, int>();
		[ZUserDataField] private List<string> _unlockedBoosters = new List<string>();
		/// <summary>
		/// Level id to number of fails counted on that level's main page.
		/// </summary>
		[ZUserDataField] private Dictionary<int, int> _levelFails = new Dictionary<int, int>();
		[ZUserDataField] private int _winCount;

		/// <summary>
		/// Booster id and the change of its count.
		/// </summary>
		public event Action<string, int> BoosterChangeEvent;

		public ZM3UserData(ZUserData userData)
		{
			_userData = userData;
			_serializer = new ZUserDataSerializer<ZM3UserData>();
		}

		public int GetBoosterCount(string boosterId)
		{
			int count;
			return _boosterCounts.TryGetValue(boosterId, out count) ? count : 0;
		}

		public void AddBoosterCount(string boosterId, int count)
		{
			// Reads through GetBoosterCount so a first add starts from 0: holding 2 and adding 3
			// stores 5, and listeners get 3.
			_boosterCounts[boosterId] = GetBoosterCount(boosterId) + count;
			if (BoosterChangeEvent != null) BoosterChangeEvent(boosterId, count);
			_userData.NotifyDataChange();
		}

		/// <summary>
		/// Spends boosters; a count above what is held leaves zero.
		/// </summary>
		public void CostBooster(string boosterId, int count)
		{
			// Clamped at zero: holding 2 and spending 5 stores 0.
			_boosterCounts[boosterId] = Math.Max(0, GetBoosterCount(boosterId) - count);
			if (BoosterChangeEvent != null) BoosterChangeEvent(boosterId, -count);
			_userData.NotifyDataChange();
		}

		public void ClearBoosters()
		{
			_boosterCounts.Clear();
			_userData.NotifyDataChange();
		}

		public bool IsBoosterUnlocked(string boosterId)
		{
			return _unlockedBoosters.Contains(boosterId);
		}

		public void UnlockBooster(string boosterId)
		{
			// A repeated unlock is ignored and does not notify.
			if (_unlockedBoosters.Contains(boosterId)) return;
			_unlockedBoosters.Add(boosterId);
			_userData.NotifyDataChange();
		}

		public int GetWinCount()
		{
			return _winCount;
		}

		public void IncreaseWinCount()
		{
			_winCount++;
			_userData.NotifyDataChange();
		}

		public int GetFailCount(int levelId)
		{
			int count;
			return _levelFails.TryGetValue(levelId, out count) ? count : 0;
		}

		/// <summary>
		/// A fail counts only when it happened on the level's main page.
		/// </summary>
		public void IncreaseLevelFail(int levelId, bool isInMainPage)
		{
			// Fails outside the main page change nothing and notify nothing.
			if (!isInMainPage) return;
			_levelFails[levelId] = GetFailCount(levelId) + 1;
			_userData.NotifyDataChange();
		}

		public void ClearLevelFail(int levelId)
		{
			// Notifies only when an entry was really removed.
			if (_levelFails.Remove(levelId))
			{
				_userData.NotifyDataChange();
			}
		}

		public void FromJson(JSONObject json)
		{
			// A null json leaves the current values as they are.
			if (json == null) return;
			_serializer.FromJson(this, json);
		}

		public JSONObject ToJson()
		{
			return _serializer.ToJson(this);
		}
	}
}
