/*
 * Helpers for user data. One maps a table entry's type string to an ItemType. The other picks a
 * random player name from the name-table column for the current language.
 */
using UnityEngine;

public static class ZUserDataUtils
{
	public static ZUserData.ItemType GetSubType(this ZTableItem.Entry entry)
	{
		var typeName = entry.Type;
		var typeEnum = GameUtils.ParseEnum<ZUserData.ItemType>(typeName, true);
		// A parsed value that is not defined in ItemType is returned as INVALID.
		if (System.Enum.IsDefined(typeof(ZUserData.ItemType), typeEnum))
		{
			return typeEnum;
		}
		return ZUserData.ItemType.INVALID;
	}

    public static string GetRandomName()
    {
        var lang = Singleton<ZLocalizationManager>.Instance.CurrentLang;
        var allEnums = System.Enum.GetNames(typeof(ZTablePlayerName._ID));
        // The column is named ID_<lang>_NAME; for example, lang FR gives ID_FR_NAME. If no enum
        // member has that name, ID_EN_NAME is used, and the enum value then serves as the index
        // into strCol.
        var colName = string.Format("ID_{0}_NAME", lang);
        if (System.Array.IndexOf(allEnums, colName) < 0)
        {
            colName = "ID_EN_NAME";
        }
        var index = (int)System.Enum.Parse(typeof(ZTablePlayerName._ID), colName);
        var names = ZTableManager.Instance.GetPlayerName().entries;
        var playerName = GameUtils.RandomElement(names);
        
        // When no entry is picked, an empty name is returned.
        if (playerName == null)
        {
            return string.Empty;
        }
        Singleton<ZGameRuntime>.Instance.GetEventComp().Send(GameEvents.DebugSetValue.Create("name col", index.ToString()));
        var name = playerName.strCol[index];
        Debug.LogFormat("player name: {0}", name);
        return name;

    }
}
