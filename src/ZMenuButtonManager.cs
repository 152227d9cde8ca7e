/*
 * Keeps one ButtonState per menu button id, holding its visible, red-dot and New flags. It mirrors
 * those flags onto the button component once one registers, and onto two menu-level GameObjects.
 * State can be set before any button exists: GetState creates a default entry on first use, and
 * RegisterButton pushes the stored flags into the button. The Set methods act only when a flag
 * changes, and only MAIL can raise the menu-level flags, which SaveMenuNotify then applies to the
 * GameObjects.
 */
using System.Collections.Generic;
using UnityEngine;

// 主界面菜单按钮状态（红点/New/可见）统一管理器
public class ZMenuButtonManager
{
    // ---------------------
    // Button state enum & registry
    // ---------------------
    public enum MenuButtonId
    {
        MONTHLY,
        SEVEN_DAYS,
        MAIL,
        DAILYTASK,
    }

    /// <summary>
    /// A new state has all flags false and no button, and that is what GetState hands out for an id
    /// seen for the first time.
    /// </summary>
    public class ButtonState
    {
        public bool visible;
        public bool notify;
        public bool newFeature;
        public ZMainDialogNotifyButton button;
    }

    public bool menuNotify = false;
    public bool menuNewFeature = false;
    public GameObject mainMenuRedPoint = null;
    public GameObject newFeatureObj = null;

    private static ZMenuButtonManager _instance = null;
    private Dictionary<MenuButtonId, ButtonState> _menuStateMap = new Dictionary<MenuButtonId, ButtonState>();

    private ZMenuButtonManager()
    {
        this.menuNotify = false;
        this.menuNewFeature = false;
    }

    /// <summary>
    /// Created lazily on first access; the private constructor leaves this as the only way to get
    /// an instance.
    /// </summary>
    public static ZMenuButtonManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ZMenuButtonManager();
            }
            return _instance;
        }
    }

    public ButtonState GetState(MenuButtonId id)
    {
        ButtonState state;
        if (!_menuStateMap.TryGetValue(id, out state))
        {
            state = new ButtonState();
            _menuStateMap[id] = state;
        }
        return state;
    }

    // 设置按钮可见性
    public ButtonState SetVisible(MenuButtonId id, bool v)
    {
        ButtonState state = this.GetState(id);
        if (state.visible != v)
        {
            state.visible = v;
            if (state.button != null)
            {
                state.button.SetVisible(v);
            }
        }
        return state;
    }

    // 设置 New 标记（绿色）
    public ButtonState SetNewFeature(MenuButtonId id, bool v)
    {
        ButtonState state = this.GetState(id);
        if (state.newFeature != v)
        {
            state.newFeature = v;
            if (state.button != null)
            {
                state.button.SetNewFeature(v, newFeatureObj);
            }
            // MAIL 按钮显示 New 时，自动设置底栏 New 标记
            if (v && id == MenuButtonId.MAIL)
            {
                // Nothing in this method sets menuNewFeature back to false; only ClearMenuState
                // does.
                this.menuNewFeature = true;
                this.SaveMenuNotify();
            }
        }
        return state;
    }

    // 设置红点标记
    public ButtonState SetNotify(MenuButtonId id, bool v)
    {
        ButtonState state = this.GetState(id);
        if (state.notify != v)
        {
            state.notify = v;
            if (state.button != null)
            {
                state.button.SetNotify(v);
            }
            // 按钮红点变化时同步底栏红点
            if (!v)
            {
                // 仅当没有其他红点标记时才清除
                if (this.GetOneNotifyItem() == null)
                {
                    // Example: MAIL and DAILYTASK both have red dots, and clearing MAIL finds
                    // DAILYTASK through GetOneNotifyItem, so menuNotify stays true. This state's
                    // notify is already false, so the search cannot find it.
                    this.menuNotify = false;
                    this.SaveMenuNotify();
                }
            }
            else
            {
                // 只有MAIL按钮改变时同步底栏
                if (id == MenuButtonId.MAIL)
                {
                    this.menuNotify = v;
                    this.SaveMenuNotify();
                }
            }
        }
        return state;
    }

    /// <summary>
    /// Returns the first state with a red dot in dictionary enumeration order, or null; SetNotify
    /// only tests the result against null.
    /// </summary>
    public ZMenuButtonManager.ButtonState GetOneNotifyItem()
    {
        foreach (KeyValuePair<MenuButtonId, ButtonState> kv in _menuStateMap)
        {
            if (kv.Value.notify == true)
            {
                return kv.Value;
            }
        }
        return null;
    }

    public ButtonState RegisterButton(MenuButtonId id, ZMainDialogNotifyButton button)
    {
        ButtonState state = this.GetState(id);
        state.button = button;
        // Replays the stored flags so a button created after its state was set shows them at once;
        // any earlier button in the state is replaced without being reset.
        button.SetNotify(state.notify);
        button.SetVisible(state.visible);
        button.SetNewFeature(state.newFeature, newFeatureObj);
        return state;
    }

    public ButtonState UnregisterButton(MenuButtonId id, ZMainDialogNotifyButton button)
    {
        ButtonState state = this.GetState(id);
        // The identity check stops a late unregister from an older button from detaching a newer
        // one registered under the same id.
        if (state.button == button)
        {
            state.button = null;
        }
        return state;
    }

    public void ClearMenuState()
    {
        this.menuNotify = false;
        this.menuNewFeature = false;
        this.SaveMenuNotify();
    }

    /// <summary>
    /// Applies menuNotify and menuNewFeature to their GameObjects, skipping either one that is not
    /// yet assigned.
    /// </summary>
    public void SaveMenuNotify()
    {
        if (this.mainMenuRedPoint != null)
        {
            this.mainMenuRedPoint.SetActive(this.menuNotify);
        }
        if (this.newFeatureObj != null)
        {
            this.newFeatureObj.SetActive(this.menuNewFeature);
        }
    }

    /// <summary>
    /// Stores the object even when it is null. When it is not null, the method syncs it with
    /// menuNewFeature and passes it to every registered button whose New flag is on.
    /// </summary>
    public void SetNewFeatureObj(GameObject obj)
    {
        this.newFeatureObj = obj;
        if (obj == null) return;
        obj.SetActive(this.menuNewFeature);
        foreach (KeyValuePair<MenuButtonId, ButtonState> kv in _menuStateMap)
        {
            ButtonState state = kv.Value;
            if (state.button != null && state.newFeature)
            {
                state.button.SetNewFeature(true, obj);
            }
        }
    }
}
