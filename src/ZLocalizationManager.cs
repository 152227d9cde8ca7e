/*
 * Singleton that owns the active language and resolves text IDs from the string table. Init must
 * run once before use. It inverts the platform language map, loads per-language fonts and turns
 * literal \n sequences in the table into line breaks. It then derives language codes and column
 * indexes from the ZTableString._ID enum names, marks languages switched off by the
 * TID_LANGUAGE_AVAILABLE row and creates culture info. Setting CurrentLang picks the column,
 * culture and font and raises LanguangeChangeEvent for the label and image components. Translate
 * falls back to the ID itself when a row or cell is missing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using UnityEngine.UI;

//多语言文件，只使用这里列表里的语言
public class ZLocalizationManager : Singleton<ZLocalizationManager>
{
    /// <summary>
    /// "F0" prints a number with no decimals and "F2" with two, using the separators of
    /// CurrentCulture.
    /// </summary>
    public static readonly string TEXT_INTEGER_FORMAT_SPECIFIER = "F0";
    public static readonly string TEXT_DICIMAL_FORMAT_SPECIFIER = "F2";

    /// <summary>
    /// Built in Init by swapping the keys and values of ZPlatformUtils.LangMap;
    /// InitSpecificCultures uses it to find the culture name for a language code.
    /// </summary>
    Dictionary<string, string> reverseLangMap = new Dictionary<string, string>();
    private string _currentLang = "EN";
    /// <summary>
    /// These defaults match the setter's fallback, where "EN" is read from column 2.
    /// </summary>
    private int _currentLangIndex = 2;
    private CultureInfo _currentCultureInfo = CultureInfo.CurrentCulture;
    private Dictionary<string, CultureInfo> _specificCultures = new Dictionary<string, CultureInfo>();

    //key is lang , value is textcol int
    private Dictionary<string, int> _langCols = new Dictionary<string, int>();
    /// <summary>
    /// Holds the same keys as _langCols; a language is false here when its cell in the
    /// TID_LANGUAGE_AVAILABLE row is "0".
    /// </summary>
    private Dictionary<string, bool> _langValid = new Dictionary<string, bool>();
    Dictionary<string, Font> _langFont = new Dictionary<string, Font>();
    public bool IsLanguageSupported(string lang)
    {
        // ContainsKey is checked first because the _langValid indexer throws for a missing code.
        return _langCols.ContainsKey(lang) && _langValid[lang];
    }
    private Font _currentFont;

    private static bool _isInited = false;
    public static bool IsInited { get { return _isInited; } }

    public Font CurrentFont
    {
        get
        {
            return _currentFont;
        }
    }

    public string CurrentLang
    {
        get
        {
            return _currentLang;
        }
        set
        {
            if (IsLanguageSupported(value))
            {
                _currentLangIndex = _langCols[value];
                _currentLang = value;
            }
            else
            {
                _currentLang = "EN";
                _currentLangIndex = 2;
            }
            // The requested value, not _currentLang, is passed, so a rejected code still goes
            // through the culture lookup and falls back to "EN" there.
            UpdateCurrentCulture(value);
            UpdateCurrentFont();
            if (LanguangeChangeEvent != null)
            {
                // Listeners receive _currentLang, which is "EN" when the requested code was
                // rejected.
                LanguangeChangeEvent(_currentLang);
            }
        }
    }

    public CultureInfo CurrentCulture { get { return _currentCultureInfo; } }
    public Action<string> LanguangeChangeEvent;

    void UpdateCurrentFont()
    {
        Font f;
        if (_langFont.TryGetValue(_currentLang, out f))
        {
            _currentFont = f;
        }
        else
        {
            // Codes without a font of their own, including any outside the seven added in Init,
            // use the EN font.
            _currentFont = _langFont["EN"];
        }
    }

    private bool UpdateCurrentCulture(string lang)
    {
        if (_specificCultures.ContainsKey(lang))
        {
            _currentCultureInfo = _specificCultures[lang];
            return true;
        }
        else
        {
            _currentCultureInfo = _specificCultures["EN"];
            return false;
        }
    }

    private void InitSpecificCultures()
    {
        if (_langCols.Count == 0)
            return;

        // Only the "EN" key is given a culture here, so UpdateCurrentCulture resolves every
        // language to EN's culture.
        foreach (var key in _langCols.Keys)
        {
            if (key.Equals("EN"))
            {
                if (_langValid[key])
                {
                    try
                    {
                        string tmp = this.reverseLangMap[key];
                        this._specificCultures[key] = CultureInfo.CreateSpecificCulture(tmp);
                    }
                    catch (System.Exception e)
                    {
                        // A culture name that CreateSpecificCulture rejects is logged and skipped.
                        Debug.LogError(e.Message);
                    }
                }
            }
        }

        // Indexing "EN" needs that entry; if EN was marked unavailable or its culture failed, this
        // throws KeyNotFoundException.
        _currentCultureInfo = _specificCultures["EN"];
    }

    public void Init()
    {
        foreach (var key in ZPlatformUtils.LangMap.Keys)
        {
            this.reverseLangMap[ZPlatformUtils.LangMap[key]] = key;
        }

        _langFont.Add("CH", Font.CreateDynamicFontFromOSFont("Fonts/Arial Black", 36));
        _langFont.Add("EN", Resources.Load<Font>("Fonts/Signika-Bold"));
        _langFont.Add("DE", Resources.Load<Font>("Fonts/Signika-Bold"));
        _langFont.Add("FR", Resources.Load<Font>("Fonts/Signika-Bold"));
        _langFont.Add("IT", Resources.Load<Font>("Fonts/Signika-Bold"));
        _langFont.Add("JP", Font.CreateDynamicFontFromOSFont("Fonts/Arial Black", 36));
        _langFont.Add("KR", Resources.Load<Font>("Fonts/GodoB"));
        // Runs before any language column is known, so with the default "EN" this selects EN's
        // font.
        UpdateCurrentFont();

        var entries = ZTableManager.Instance.GetString().entries;
        for (int i = 0; i < entries.Count; i++)
        {
            var textinfo = entries[i];
            var content = textinfo.strCol;
            for (int j = 2; j < content.Length; j++)
            {
                //在策划的原始数据中写入 \n 其实写入的是 \\n ,进入运行时时，需要把\\n转换为 \n
                content[j] = content[j].Replace("\\n", "\n");
            }
        }

        var langRow = ZTableManager.Instance.GetStringByID("TID_LANGUAGE_AVAILABLE");
        var colIds = Enum.GetNames(typeof(ZTableString._ID));
        foreach (var textLang in colIds)
        {
            Debug.Log("ZTableString._ID-----------------" + typeof(ZTableString._ID));
            Debug.Log("text1----------------" + textLang);
            // Each enum name becomes a language code by dropping its first three characters, and
            // its value becomes the column. Names with values below 2, and MAX_RECORD, are not
            // languages.
            int col = (int)Enum.Parse(typeof(ZTableString._ID), textLang);
            if (col >= 2 && textLang != "MAX_RECORD")
            {
                string langCode = textLang.Substring(3);
                _langCols.Add(langCode, col);
                // Without a TID_LANGUAGE_AVAILABLE row every language stays enabled; only an exact
                // "0" disables one.
                if (langRow != null && langRow.strCol[col] == "0")
                {
                    _langValid.Add(langCode, false);
                }
                else
                {
                    _langValid.Add(langCode, true);
                }
            }
        }

        this.InitSpecificCultures();

        // ZLocalizationImageRoot reads IsInited to decide whether CurrentLang can be used yet.
        _isInited = true;
    }

    public string Translate(string textCode)
    {
        var li = ZTableManager.Instance.GetStringByID(textCode);
        if (li == null)
        {
            return textCode;
        }
        string text1 = li.strCol[_currentLangIndex];
        if (string.IsNullOrEmpty(text1))
        {
            text1 = textCode;
        }
        return text1;
    }

    public string Translate<T>(string textCode, T param)
    {
        string text = this.Translate(textCode);
        string text1;

        try
        {
            // Example: the text "Level {0}" with 5 gives "Level 5". The text "Level {1}" has no
            // matching argument, so it throws FormatException and is returned unformatted.
            text1 = string.Format(text, param);
        }
        catch (FormatException)
        {
            text1 = text;
        }

        if (string.IsNullOrEmpty(text1))
        {
            text1 = textCode;
        }
        return text1;
    }

    public string Translate(string textCode, object[] param)
    {
        string text = this.Translate(textCode);
        string text1;

        try
        {
            // The array's elements fill {0}, {1} and so on. Only FormatException is caught, so a
            // null array lets string.Format's ArgumentNullException escape.
            text1 = string.Format(text, param);
        }
        catch (FormatException)
        {
            text1 = text;
        }

        if (string.IsNullOrEmpty(text1))
        {
            text1 = textCode;
        }
        return text1;
    }

    public static string FormatInt(int num)
    {
        return num.ToString(TEXT_INTEGER_FORMAT_SPECIFIER,
            ZLocalizationManager.Instance.CurrentCulture);
    }

    public static string FormatInt(float num)
    {
        return num.ToString(TEXT_INTEGER_FORMAT_SPECIFIER,
            ZLocalizationManager.Instance.CurrentCulture);
    }

    public static string FormatDecimal(float num)
    {
        // Example: 3.14159f becomes "3.14", with the decimal separator taken from CurrentCulture.
        return num.ToString(TEXT_DICIMAL_FORMAT_SPECIFIER,
            ZLocalizationManager.Instance.CurrentCulture);
    }
}
