using System.Collections.Generic;
using TaldaVel;
using UnityEngine;

/// <summary>
/// The first-time tutorial: groups of steps, some of which are triggered parts of a normal group.
/// A group's steps are read from Resources "Story/&lt;group&gt;" as
/// {"steps": [{"name", "trigger", "info", "mask", "coords": [[x, y], ...]}]}. A group runs when
/// FteTriggerNextOne names it and it is not passed yet; each step runs until its trigger arrives
/// with its info, or its target is clicked; the group is passed when its last step ends.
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
    /// One step of a group: the trigger (and its info) that ends it, whether the mask covers the
    /// screen meanwhile, and the board cells a swap may touch (any cell when empty).
    /// </summary>
    private class Step
    {
        public string name;
        public Trigger? trigger;
        public string info;
        public bool mask;
        public List<ZCoordinate> coords = new List<ZCoordinate>();
    }

    /// <summary>
    /// The trigger groups that belong to each normal group; passing a normal group passes them too.
    /// </summary>
    private static readonly Dictionary<Group, Group[]> _triggerGroups = new Dictionary<Group, Group[]>
    {
        { Group.FirstLevel, new Group[0] },
    };

    private Group? _runningGroup;
    private List<Step> _steps = new List<Step>();
    private int _stepIndex = -1;
    private GameObject _maskLayer;
    private Dictionary<string, RectTransform> _touchableAreas = new Dictionary<string, RectTransform>();

    public bool IsIntroRunning
    {
        get { return _runningGroup.HasValue; }
    }

    public bool IsIntroMaskActive
    {
        get { return _maskLayer != null && _maskLayer.activeSelf; }
    }

    public string RunningGroupName
    {
        get { return _runningGroup.HasValue ? _runningGroup.Value.ToString() : string.Empty; }
    }

    public string RunningStepName
    {
        get { return RunningStep != null ? RunningStep.name : string.Empty; }
    }

    private Step RunningStep
    {
        get { return _runningGroup.HasValue && _stepIndex >= 0 && _stepIndex < _steps.Count ? _steps[_stepIndex] : null; }
    }

    private void Awake()
    {
        var ec = GetEventComp();
        ec.Listen<GameEvents.FteTriggerNextOne>(evt => TriggerGroup(evt.fteName));
        ec.Listen<GameEvents.FteForceFinishAll>(evt => ForceFinishAll());
        ec.Listen<GameEvents.IsCoordsValidInFTE>(evt => evt.validCallback(AreCoordsValid(evt.coords)));
        ec.Listen<GameEvents.IsCoordValidInFTE>(evt => evt.validCallback(AreCoordsValid(new List<ZCoordinate> { evt.coord })));
        ec.Listen<GameEvents.IntroTrigger>(evt => OnTrigger(evt.trigger, evt.info));
        ec.Listen<ZUIEvents.DialogPush>(evt => OnTrigger(Trigger.DialogPush, evt.dialogName));
        ec.Listen<GameEvents.IntroClickTarget>(evt =>
        {
            if (RunningStep != null && System.Array.IndexOf(evt.intros, RunningStep.name) >= 0)
            {
                NextStep();
            }
        });
        ec.Listen<GameEvents.IntroUpdateTouchable>(evt =>
        {
            foreach (var intro in evt.intros)
            {
                _touchableAreas[intro] = evt.area;
            }
            UpdateMask();
        });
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

    /// <summary>
    /// Starts the named group, unless a group is running, the name is no group, or it is passed.
    /// </summary>
    private void TriggerGroup(string groupName)
    {
        Group group;
        if (_runningGroup.HasValue || !System.Enum.TryParse(groupName, out group))
        {
            return;
        }
        if (Singleton<ZGameRuntime>.Instance.userData.IsFTEPassed(group))
        {
            return;
        }
        _steps = LoadSteps(group);
        if (_steps.Count == 0)
        {
            return;
        }
        _runningGroup = group;
        _stepIndex = 0;
        GetEventComp().Send(GameEvents.FteStart.Create(groupName));
        UpdateMask();
    }

    private static List<Step> LoadSteps(Group group)
    {
        var steps = new List<Step>();
        var text = Resources.Load<TextAsset>(ZGameConfig.STORY_ROOT_PATH + "/" + group);
        if (text == null)
        {
            Debug.LogWarning("No intro steps for " + group);
            return steps;
        }
        var stepsJson = JSONObject.Create(text.text).GetField("steps");
        for (int i = 0; stepsJson != null && i < stepsJson.Count; i++)
        {
            var json = stepsJson[i];
            var step = new Step();
            json.GetField(ref step.name, "name");
            string trigger = null;
            if (json.GetField(ref trigger, "trigger"))
            {
                step.trigger = GameUtils.ParseEnum<Trigger>(trigger);
            }
            json.GetField(ref step.info, "info");
            json.GetField(ref step.mask, "mask");
            var coords = json.GetField("coords");
            for (int j = 0; coords != null && j < coords.Count; j++)
            {
                step.coords.Add(new ZCoordinate((int)coords[j][0].i, (int)coords[j][1].i));
            }
            steps.Add(step);
        }
        return steps;
    }

    private void OnTrigger(Trigger trigger, string info)
    {
        var step = RunningStep;
        if (step != null && step.trigger == trigger && (string.IsNullOrEmpty(step.info) || step.info == info))
        {
            NextStep();
        }
    }

    private void NextStep()
    {
        _stepIndex++;
        if (_stepIndex < _steps.Count)
        {
            UpdateMask();
            return;
        }
        var group = _runningGroup.Value;
        EndGroup();
        Singleton<ZGameRuntime>.Instance.userData.SetFTEPassed(group);
        GetEventComp().Send(GameEvents.FteEnd.Create(group.ToString()));
    }

    /// <summary>
    /// Ends the running group as passed, without the end's events.
    /// </summary>
    private void ForceFinishAll()
    {
        if (!_runningGroup.HasValue)
        {
            return;
        }
        var group = _runningGroup.Value;
        EndGroup();
        Singleton<ZGameRuntime>.Instance.userData.SetFTEPassed(group);
    }

    private void EndGroup()
    {
        _runningGroup = null;
        _stepIndex = -1;
        _steps = new List<Step>();
        UpdateMask();
    }

    /// <summary>
    /// Outside a step that names its cells, every swap is valid; inside one, only its cells.
    /// </summary>
    private bool AreCoordsValid(List<ZCoordinate> coords)
    {
        var step = RunningStep;
        if (step == null || step.coords.Count == 0)
        {
            return true;
        }
        foreach (var coord in coords)
        {
            if (!step.coords.Contains(coord))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The mask covers the screen during a masked step, leaving the step's touchable area open.
    /// </summary>
    private void UpdateMask()
    {
        var step = RunningStep;
        if (step == null || !step.mask)
        {
            if (_maskLayer != null)
            {
                _maskLayer.SetActive(false);
            }
            return;
        }
        if (_maskLayer == null)
        {
            _maskLayer = Singleton<ZUIManager>.Instance.CreateIntroMaskLayer();
        }
        _maskLayer.SetActive(true);
        var mask = _maskLayer.GetComponent<ZIntroMask>();
        RectTransform area;
        _touchableAreas.TryGetValue(step.name, out area);
        mask.TouchableArea = area;
    }
}
