/*
 * Stores unlocked furniture group ids and furniture ids, serialized to and from JSON through the
 * fields marked ZUserDataField. It also checks whether enough furniture counts as unlocked.
 */
using System.Collections.Generic;

public class ZFurnitureUnlockExtraInfo : IJsonUserData {
	private ZUserDataSerializer<ZFurnitureUnlockExtraInfo> _serializer;

	[ZUserDataField]
	private List<int> _furnitureGroupIds = new List<int>();

	[ZUserDataField]
	private List<int> _furnitureIds = new List<int>();

	public List<int> furnitureGroupIds {
		get { return _furnitureGroupIds; }
	}

	public List<int> furnitureIds {
		get { return _furnitureIds; }
	}

	public ZFurnitureUnlockExtraInfo() {
		_serializer = new ZUserDataSerializer<ZFurnitureUnlockExtraInfo>();
	}

	public void FromJson(JSONObject json) {
		// A null JSON leaves both lists as they are.
		if (json == null) { return; }
		_serializer.FromJson(this, json);
	}

	public JSONObject ToJson() {
		return _serializer.ToJson(this);
	}

	/// <summary>
	/// Counts furniture ids whose group is listed or is a default group. For example, with
	/// unlockCount 2 and three ids of which only one lies in a listed group, the total is 1 and the
	/// result is false. Fewer ids than unlockCount fail without any lookups, and duplicate ids each
	/// count.
	/// </summary>
	public bool MatchCondition(int unlockCount) {
		if (_furnitureIds.Count >= unlockCount) {
			int totalUnlockedCount = 0;
			foreach (int id in _furnitureIds) {
				ZTableFurnitureGroup.Entry groupEntry = ZGameTableTools.FindGroupForFurniture(id);
				if (_furnitureGroupIds.Contains(groupEntry.Id) || ZGameTableTools.IsFurnitureGroupDefault(groupEntry.Id)) {
					totalUnlockedCount += 1;
				}
			}

			if (totalUnlockedCount >= unlockCount) {
				return true;
			}
		}

		return false;
	}
}
