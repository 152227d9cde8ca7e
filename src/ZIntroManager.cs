using System.Collections.Generic;

/// <summary>
/// The first-time tutorial: groups of steps, some of which are triggered parts of a normal group.
/// </summary>
public class ZIntroManager : Singleton<ZIntroManager>
{
    public enum Group
    {
        FirstLevel = 1,
    }

    public enum Trigger
    {
        DialogPush,
        BridgeTriggered,
        StepFinished,
        GroupFinished,
        RoomLoaded,
        GamePageEntered,
        HomeAnimDone,
        FurnitureUpdated,
        PhotoButtonShown,
        MainDecorationSelectOpened,
        BoosterItemExpanded,
        BeautyValueAchieved,
    }

    /// <summary>
    /// The trigger groups that belong to each normal group; passing a normal group passes them too.
    /// </summary>
    private static readonly Dictionary<Group, Group[]> _triggerGroups = new Dictionary<Group, Group[]>
    {
        { Group.FirstLevel, new Group[0] },
    };

    private Group? _runningGroup;
    private string _runningStep = string.Empty;
    private bool _maskActive;

    /// <summary>
    /// The board asks before it plays a swap or a tap whether the tutorial lets those cells be
    /// touched; with no intro running every cell may be.
    /// </summary>
    private void Awake()
    {
        var ec = GetEventComp();
        ec.Listen<GameEvents.IsCoordsValidInFTE>(evt => evt.validCallback(!IsIntroRunning));
        ec.Listen<GameEvents.IsCoordValidInFTE>(evt => evt.validCallback(!IsIntroRunning));
    }

    public bool IsIntroRunning
    {
        get { return _runningGroup.HasValue; }
    }

    public bool IsIntroMaskActive
    {
        get { return _maskActive; }
    }

    public string RunningGroupName
    {
        get { return _runningGroup.HasValue ? _runningGroup.Value.ToString() : string.Empty; }
    }

    public string RunningStepName
    {
        get { return _runningStep; }
    }

    public bool IsGroupNormalGroup(Group group)
    {
        return _triggerGroups.ContainsKey(group);
    }

    public bool IsGroupTriggerGroup(Group group)
    {
        foreach (var groups in _triggerGroups.Values)
        {
            if (System.Array.IndexOf(groups, group) >= 0)
            {
                return true;
            }
        }
        return false;
    }

    public Group[] GetTriggerGroups(Group group)
    {
        Group[] groups;
        return _triggerGroups.TryGetValue(group, out groups) ? groups : new Group[0];
    }
}
