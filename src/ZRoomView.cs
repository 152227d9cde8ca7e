/*
 * Shows a room prefab and maps each ZFurnitureGroupView found under it to its ZRoomData group. A
 * data group is matched by the table's PositionParam, which must equal the view's GameObject name.
 * Views are collected in Awake, so SetData and the lookups depend on Awake having run. Room UI
 * events and furniture-group events then refresh or hide the group views.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRoomView : ZComponentBase
{
    public const string PREFAB_NAME = "RoomDialog";

    public Transform tt;
    public AnimationClip iconShowAnim;
    public GameObject iconRedPoint;

    private List<ZFurnitureGroupView> _groups = new List<ZFurnitureGroupView>();
    private ZRoomData m_data;

    private void Awake()
    {
        // find all groups recursively
        GameUtils.FindChildTypeRecursive<ZFurnitureGroupView>(transform, _groups);
        foreach (var g in _groups)
        {
            // Each view gets this room so its selection can come back through SelectFurniture.
            g.Init(this);
        }
        if (iconRedPoint != null)
        {
            iconRedPoint.SetActive(false);
        }

        if (tt == null)
        {
            return;
        }
        // Scales Y by the screen's height/width compared with 16:9 landscape (9/16). For example,
        // 1920x1080 gives 1 and 2340x1080 gives about 0.462/0.5625, roughly 0.82.
        tt.localScale = new Vector3(1f, (Screen.height * 1.0f / Screen.width) / (9.0f / 16.0f), 1f);
    }

    private void Start()
    {
        ZGameEventComponent ec = GetEventComp();
        ec.Listen<GameEvents.HideAllRoomUis>((GameEvents.HideAllRoomUis e) =>
        {
            this.HideAllUIs();
        });

        ec.Listen<GameEvents.UpdateAllRoomUis>((GameEvents.UpdateAllRoomUis e) =>
        {
            this.UpdateAllUIs();
        });
        ec.Listen<GameEvents.ObtainFurnitureGroup>((GameEvents.ObtainFurnitureGroup e) =>
        {
            this.UpdateFurnitureGroup(e.furnitureGroupId);
        });
    }

    /// <summary>
    /// Returns the first collected view whose GameObject name matches, or logs and returns null.
    /// </summary>
    public ZFurnitureGroupView GetGroupView(string name)
    {
        for (int i = 0; i < _groups.Count; ++i)
        {
            if (_groups[i].gameObject.name == name)
                return _groups[i];
        }
        Debug.LogFormat("can NOT find the furniture group ({0}).", name);
        return null;
    }

    public void SetData(ZRoomData data)
    {
        m_data = data;
        this.InitializeFurnitureGroups();
    }

    /// <summary>
    /// Data groups without a matching view are skipped. When the player is not in their own home,
    /// all group UIs are then hidden.
    /// </summary>
    private void InitializeFurnitureGroups()
    {
        foreach (var furnitureGroupData in m_data.furnitureGroups)
        {
            var furnitureGroupView = this.GetFurnitureGroupView(furnitureGroupData.id);


            if (furnitureGroupView != null)
            {
                furnitureGroupView.SetData(furnitureGroupData);
            }
        }
        Singleton<ZEventManager>.Instance.Send(GameEvents.IsInMySweetHome.Create((isInMyHome,data)=>
        {
            if (!isInMyHome)
            {
                HideAllUIs();
            }
        }));
        
    }

    /// <summary>
    /// Loads the prefab at BgRes followed by "/RoomDialog", so BgRes "Room01" loads
    /// "Room01/RoomDialog". Returns null when nothing loads.
    /// </summary>
    public static ZRoomView LoadRoomView(ZRoomData roomData)
    {
        var bgResName = roomData.entry.BgRes;
        var go = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>(bgResName + "/" + PREFAB_NAME, true);
        if (go == null)
        {
            return null;
        }
        var roomView = GameUtils.GetOrAddComponent<ZRoomView>(go);
        roomView.SetData(roomData);
        return roomView;
    }

    /// <summary>
    /// Exactly the given view is marked selected. Passing null deselects every view, and the event
    /// is still sent.
    /// </summary>
    public void SelectFurniture(ZFurnitureGroupView groupView)
    {
        foreach(var other in _groups)
        {
            other.SetSelected(other==groupView);
        }
        GetEventComp().Send(GameEvents.HomeSelectFurnitureGroup.Create(groupView));
    }

    /// <summary>
    /// The excluded view's data id is skipped. Passing null refreshes every group.
    /// </summary>
    public void UpdateFurnitureGroups(ZFurnitureGroupView excluding)
    {
        foreach (var furnitureGroup in m_data.furnitureGroups)
        {
            if (excluding != null && furnitureGroup.id == excluding.GetData().id)
            {
                continue;
            }

            this.UpdateFurnitureGroup(furnitureGroup.id);
        }
    }

    public void UpdateFurnitureGroup(int furnitureGroupId)
    {
        var furnitureGroupView = this.GetFurnitureGroupView(furnitureGroupId);
        if (furnitureGroupView != null)
        {
            furnitureGroupView.UpdateUI();
        }
    }

    /// <summary>
    /// Goes from group id to the table entry's PositionParam to the view name, logging when the
    /// entry is missing.
    /// </summary>
    private ZFurnitureGroupView GetFurnitureGroupView(int furnitureGroupId)
    {
        var furnitureGroupEntry = ZTableManager.Instance.GetFurnitureGroupByID(furnitureGroupId);
        if (furnitureGroupEntry == null)
        {
            Debug.LogFormat("can NOT find the furniture group entry (id: {0}).", furnitureGroupId);
            return null;
        }

        var furnitureGroupName = furnitureGroupEntry.PositionParam;
        var furnitureGroupView = this.GetGroupView(furnitureGroupName);
        return furnitureGroupView;
    }

    public void HideAllUIs()
    {
        foreach (var furnitureGroupView in _groups)
        {
            furnitureGroupView.HideAllUIs();
        }
    }

    public void UpdateAllUIs()
    {
        foreach (var furnitureGroupView in _groups)
        {
            furnitureGroupView.UpdateUI();
        }
    }
}
