/*
 * Keeps a UI Text showing the translation of orgText in the current language, optionally formatted
 * with one int, float or string, or with an object array. It subscribes to the manager's
 * language-change event in Awake and re-translates on each change. It also switches the Text to
 * the manager's current font. The static SetText overloads find or add the component on a given
 * object, store the text ID and the parameter with its kind, and refresh at once. Because the kind
 * is stored, later language changes reformat with the same argument.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.

//方便通过编辑器拖元素在界面上赋值的辅助类
public class ZLocalizeLabel : MonoBehaviour
{
    public enum ParamType
    {
        NONE,
        INT,
        FLOAT,
        STRING,
        OBJECTS,
    }

    /// <summary>
    /// Chooses which stored parameter UpdateText passes; the fields for the other kinds keep their
    /// old values but are ignored.
    /// </summary>
    [HideInInspector]
    private ParamType _paramType;

    public string orgText;

    private Text _label;
    private int _intParam;
    private float _floatParam;
    private string _stringParam;
    private object[] _objectsParam;

    void Awake()
    {
        // Only IDs typed in the Inspector are trimmed; IDs set through SetText are stored as
        // given.
        if (orgText != null)
            orgText = orgText.Trim();
        _label = this.GetComponent<Text>();
        var lzManager = ZLocalizationManager.Instance;
        lzManager.LanguangeChangeEvent += this.OnLanguageChange;

        // When SetText adds this component, Awake runs inside AddComponent before orgText is
        // assigned; SetText then calls UpdateText again with the real ID.
        this.UpdateText();
    }

    void OnDestroy()
    {
        if (ZLocalizationManager.Instance != null)
        {
            var lzManager = ZLocalizationManager.Instance;
            lzManager.LanguangeChangeEvent -= this.OnLanguageChange;
        }
    }

    private void OnLanguageChange(string lang)
    {
        this.UpdateText();
    }

    private void UpdateText()
    {
        // The label only updates on a GameObject that also has a Text component.
        if (_label == null)
            return;
        if (orgText == null)
            return;
        var font = ZLocalizationManager.Instance.CurrentFont;
        // Font and style change only when the font differs, so a style set in the editor lasts
        // until the first font swap resets it to Normal.
        if (font != null && _label.font != font)
        {
            _label.font = font;
            _label.fontStyle = FontStyle.Normal;
        }
        //如果是更换语音或者字体，那么需要修改所有为本地化的Text文本，但是存在动态模式，这个时候这个控件只知道自己所以，无法修改所有的文本
        //所以动态决定字体时，需要自己手动为新添加的文本使用Font。
        //还有一种方法就是自己注册本组建的回调，记录本组建对应的Text组建，然后动态更改字段。
        string specialText = this.orgText;
        // The object array binds to the non-generic Translate, which spreads its elements over
        // {0}, {1} and so on; every other kind is the single {0} argument. Example: the text
        // "Score {0}" with INT 120 shows "Score 120".
        switch (_paramType)
        {
            case ParamType.INT:
                specialText = ZLocalizationManager.Instance.Translate(this.orgText, _intParam);
                break;
            case ParamType.FLOAT:
                specialText = ZLocalizationManager.Instance.Translate(this.orgText, _floatParam);
                break;
            case ParamType.STRING:
                specialText = ZLocalizationManager.Instance.Translate(this.orgText, _stringParam);
                break;
            case ParamType.OBJECTS:
                specialText = ZLocalizationManager.Instance.Translate(this.orgText, _objectsParam);
                break;
            default:
                specialText = ZLocalizationManager.Instance.Translate(this.orgText);
                break;
        }
        _label.text = specialText;
    }

    /// <summary>
    /// A null component gives null, and every SetText returns that null unchanged. Only the ID is
    /// set here; each caller sets the parameter kind.
    /// </summary>
    private static ZLocalizeLabel GetOrCreate(Component comp, string text)
    {
        if (comp == null)
        {
            return null;
        }
        var localLabel = comp.GetComponent<ZLocalizeLabel>();
        if (localLabel == null)
        {
            localLabel = comp.gameObject.AddComponent<ZLocalizeLabel>();
        }
        localLabel.orgText = text;
        return localLabel;
    }

    public static ZLocalizeLabel SetText(Component comp, string text)
    {
        var localLabel = ZLocalizeLabel.GetOrCreate(comp, text);
        if (localLabel == null)
        {
            return null;
        }
        localLabel._paramType = ParamType.NONE;
        localLabel.UpdateText();
        return localLabel;
    }

    public static ZLocalizeLabel SetText(Component comp, string text, int param)
    {
        var localLabel = ZLocalizeLabel.GetOrCreate(comp, text);
        if (localLabel == null)
        {
            return null;
        }
        localLabel._paramType = ParamType.INT;
        localLabel._intParam = param;
        localLabel.UpdateText();
        return localLabel;
    }

    public static ZLocalizeLabel SetText(Component comp, string text, float param)
    {
        var localLabel = ZLocalizeLabel.GetOrCreate(comp, text);
        if (localLabel == null)
        {
            return null;
        }
        localLabel._paramType = ParamType.FLOAT;
        localLabel._floatParam = param;
        localLabel.UpdateText();
        return localLabel;
    }

    public static ZLocalizeLabel SetText(Component comp, string text, string param)
    {
        var localLabel = ZLocalizeLabel.GetOrCreate(comp, text);
        if (localLabel == null)
        {
            return null;
        }
        localLabel._paramType = ParamType.STRING;
        localLabel._stringParam = param;
        localLabel.UpdateText();
        return localLabel;
    }

    /// <summary>
    /// A single int, float or string argument binds to its own overload, so this one is reached
    /// only with two or more arguments or an explicit array.
    /// </summary>
    public static ZLocalizeLabel SetText(Component comp, string text, params object[] param)
    {
        var localLabel = ZLocalizeLabel.GetOrCreate(comp, text);
        if (localLabel == null)
        {
            return null;
        }
        localLabel._paramType = ParamType.OBJECTS;
        localLabel._objectsParam = param;
        localLabel.UpdateText();
        return localLabel;
    }
}
