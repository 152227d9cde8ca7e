using System;
using UnityEngine;

/// <summary>
/// The root of the "Main" scene: brings the game up and holds its logics and the player's data.
/// </summary>
public class ZGameRuntime : ZGameRuntimeBase<ZGameRuntime>
{
    /// <summary>
    /// Every logic the game runs, added inactive and then activated, so each one's Awake registers
    /// its events after all of them exist.
    /// </summary>
    private static readonly Type[] LogicTypes =
    {
    };

    public int currentABTestGroup;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Singleton<ZMainThreadRunner>.Instance.Init();
        currentABTestGroup = PlayerPrefs.GetInt("ABTestPrefKey", 0);

        foreach (Type type in LogicTypes)
        {
            AddLogicInactive(type);
        }
        foreach (ZLogicBase logic in _logics.Values)
        {
            logic.gameObject.SetActive(true);
        }
    }
}
