using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the game's code: enums and arrays, components in an object tree, UI
/// bounds, config strings, localized text and numbers, prompts and sprites.
/// </summary>
public static class GameUtils
{
    /// <summary>
    /// A null, empty or unknown name gives default(T) instead of throwing; a number string parses
    /// to that value even when T does not define it, so callers that care check Enum.IsDefined.
    /// </summary>
    public static T ParseEnum<T>(string value, bool ignoreCase = true) where T : struct
    {
        if (string.IsNullOrEmpty(value))
        {
            return default(T);
        }

        T result;
        if (Enum.TryParse<T>(value.Trim(), ignoreCase, out result))
        {
            return result;
        }
        return default(T);
    }

    /// <summary>
    /// Shuffles the array in place (Fisher-Yates) with UnityEngine.Random, so a seeded run gives
    /// the same order.
    /// </summary>
    public static void ArrayShuffle<T>(T[] array)
    {
        if (array == null)
        {
            return;
        }

        for (int i = array.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = array[i];
            array[i] = array[j];
            array[j] = tmp;
        }
    }

    /// <summary>
    /// A random element of the list, or default(T) when the list is null or empty.
    /// </summary>
    public static T RandomElement<T>(IList<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Start indexes of every occurrence of pattern in text (ordinal, overlapping hits included),
    /// found with Knuth-Morris-Pratt. An empty pattern or text finds nothing.
    /// </summary>
    public static List<int> KMPSearch(string text, string pattern)
    {
        var result = new List<int>();
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(pattern) || pattern.Length > text.Length)
        {
            return result;
        }

        // lps[i]: length of the longest proper prefix of pattern[0..i] that is also its suffix.
        int[] lps = new int[pattern.Length];
        int len = 0;
        for (int i = 1; i < pattern.Length;)
        {
            if (pattern[i] == pattern[len])
            {
                lps[i++] = ++len;
            }
            else if (len > 0)
            {
                len = lps[len - 1];
            }
            else
            {
                lps[i++] = 0;
            }
        }

        int t = 0;
        int p = 0;
        while (t < text.Length)
        {
            if (text[t] == pattern[p])
            {
                t++;
                p++;
                if (p == pattern.Length)
                {
                    result.Add(t - p);
                    p = lps[p - 1];
                }
            }
            else if (p > 0)
            {
                p = lps[p - 1];
            }
            else
            {
                t++;
            }
        }
        return result;
    }

    /// <summary>
    /// The object's T, added first when it has none. Callable as go.GetOrAddComponent&lt;T&gt;() too.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }

        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    /// <summary>
    /// The first T on root or below it, depth first in child order, inactive objects included;
    /// null when there is none.
    /// </summary>
    public static T FindChildTypeRecursive<T>(Transform root) where T : Component
    {
        if (root == null)
        {
            return null;
        }

        T comp = root.GetComponent<T>();
        if (comp != null)
        {
            return comp;
        }

        for (int i = 0; i < root.childCount; i++)
        {
            comp = FindChildTypeRecursive<T>(root.GetChild(i));
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds every T on root and below it to result, depth first in child order, inactive objects
    /// included.
    /// </summary>
    public static void FindChildTypeRecursive<T>(Transform root, List<T> result) where T : Component
    {
        if (root == null || result == null)
        {
            return;
        }

        result.AddRange(root.GetComponents<T>());
        for (int i = 0; i < root.childCount; i++)
        {
            FindChildTypeRecursive<T>(root.GetChild(i), result);
        }
    }

    /// <summary>
    /// The first T on node itself or on its nearest ancestor; null when there is none.
    /// </summary>
    public static T FindParentType<T>(Transform node) where T : Component
    {
        for (var t = node; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>
    /// Destroys every child of parent. Destroy takes effect at the end of the frame, as in Unity.
    /// </summary>
    public static void RemoveAllChildren(Transform parent)
    {
        if (parent == null)
        {
            return;
        }

        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// True when the vector is shorter than 0.00001, e.g. an unset default(Vector3).
    /// </summary>
    public static bool NearlyVectorZero(Vector3 v)
    {
        return v.sqrMagnitude < 1e-10f;
    }

    /// <summary>
    /// The rect's bounds in parent's local space: the box around its four world corners. A null
    /// rect gives an empty Rect.
    /// </summary>
    public static Rect GetRelativeBoundRect(Transform parent, RectTransform rect)
    {
        if (rect == null)
        {
            return new Rect();
        }

        var corners = new Vector3[4];
        rect.GetWorldCorners(corners);

        float xMin = float.MaxValue, yMin = float.MaxValue;
        float xMax = float.MinValue, yMax = float.MinValue;
        for (int i = 0; i < corners.Length; i++)
        {
            Vector3 p = parent != null ? parent.InverseTransformPoint(corners[i]) : corners[i];
            xMin = Mathf.Min(xMin, p.x);
            yMin = Mathf.Min(yMin, p.y);
            xMax = Mathf.Max(xMax, p.x);
            yMax = Mathf.Max(yMax, p.y);
        }
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }

    /// <summary>
    /// Table cells mark "nothing" with an empty cell, "0" or "null" (any case), e.g. a story
    /// without a previous story.
    /// </summary>
    public static bool IsConfigStringNull(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return true;
        }

        var trimmed = value.Trim();
        return trimmed.Length == 0 || trimmed == "0" ||
            string.Equals(trimmed, "null", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The text of a string-table id in the current language; an unknown id comes back as itself.
    /// </summary>
    public static string Localization(string tid)
    {
        return Singleton<ZLocalizationManager>.Instance.Translate(tid);
    }

    /// <summary>
    /// Shows a short tip: sends PromptShowTip, which the prompt layer (ZCommonPromptLayer) shows.
    /// </summary>
    public static void Prompt(string text)
    {
        Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(text));
    }

    /// <summary>
    /// Seconds as "hh:mm:ss", or "mm:ss" under an hour, e.g. 3725 gives "01:02:05", 125 gives
    /// "02:05" and 0 gives "00:00" (the text the pack timers show when time is up). Hours are not
    /// wrapped at a day; a negative duration counts as zero.
    /// </summary>
    public static string DurationToHMS(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }

        int hours = seconds / 3600;
        int minutes = (seconds % 3600) / 60;
        int secs = seconds % 60;
        if (hours > 0)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, secs);
        }
        return string.Format("{0:00}:{1:00}", minutes, secs);
    }

    /// <summary>
    /// Shows or hides both the component's object and go. Callers pass a template item with its
    /// object; where the two differ, each is set.
    /// </summary>
    public static void SetVisible(Component comp, GameObject go, bool visible)
    {
        if (go != null)
        {
            go.SetActive(visible);
        }
        if (comp != null && comp.gameObject != go)
        {
            comp.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// The number in the current language's culture, e.g. ("F0") 1234 gives "1234", ("F2") 3.5f
    /// gives "3.50" in "EN".
    /// </summary>
    public static string ToLocalizedString(int value, string format)
    {
        return value.ToString(format, Singleton<ZLocalizationManager>.Instance.CurrentCulture);
    }

    public static string ToLocalizedString(long value, string format)
    {
        return value.ToString(format, Singleton<ZLocalizationManager>.Instance.CurrentCulture);
    }

    public static string ToLocalizedString(float value, string format)
    {
        return value.ToString(format, Singleton<ZLocalizationManager>.Instance.CurrentCulture);
    }

    /// <summary>
    /// Shows the picture at url as the image's override sprite. There is no network here: a local
    /// file (a path or a file:// url) is read at once; any other url, or an empty one, leaves the
    /// image as it is. owner is the behaviour the picture is shown for.
    /// </summary>
    public static void OverrideSpriteByURL(MonoBehaviour owner, Image image, string url)
    {
        if (image == null || string.IsNullOrEmpty(url))
        {
            return;
        }

        string localPath = null;
        if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
        {
            try
            {
                localPath = new Uri(url).LocalPath;
            }
            catch (UriFormatException)
            {
                localPath = null;
            }
        }
        else if (!url.Contains("://"))
        {
            localPath = url;
        }

        // A web address would be downloaded in the game; here it leaves the image as it is.
        if (string.IsNullOrEmpty(localPath) || !File.Exists(localPath))
        {
            return;
        }

        byte[] bytes;
        try
        {
            bytes = File.ReadAllBytes(localPath);
        }
        catch (Exception e)
        {
            Debug.LogWarningFormat("OverrideSpriteByURL: can not read {0}: {1}", localPath, e.Message);
            return;
        }

        var texture = new Texture2D(2, 2);
        if (!texture.LoadImage(bytes))
        {
            return;
        }
        image.overrideSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Loads the sprite at a Resources path (an extension such as ".png" is dropped) through
    /// ZResourceManager and sets it on the image, at its native size when setNativeSize. When
    /// nothing loads, the image keeps its sprite.
    /// </summary>
    public static void SetResourceByPath(Image image, string path, bool setNativeSize)
    {
        if (image == null || string.IsNullOrEmpty(path))
        {
            return;
        }

        string resPath = Path.HasExtension(path) ? Path.ChangeExtension(path, null) : path;
        var sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(resPath, false);
        if (sprite == null)
        {
            Debug.LogWarningFormat("SetResourceByPath: no sprite at {0}", resPath);
            return;
        }

        image.sprite = sprite;
        if (setNativeSize)
        {
            image.SetNativeSize();
        }
    }

    /// <summary>
    /// Puts every renderer on go and below it on the sorting layer, at the order in that layer.
    /// </summary>
    public static void SetRenderLayerAndOrder(GameObject go, string sortingLayerName, int sortingOrder)
    {
        if (go == null)
        {
            return;
        }

        foreach (var renderer in go.GetComponentsInChildren<Renderer>(true))
        {
            renderer.sortingLayerName = sortingLayerName;
            renderer.sortingOrder = sortingOrder;
        }
    }

    /// <summary>
    /// Adds every item to the set; items already in it are skipped.
    /// </summary>
    public static void AddRange<T>(this HashSet<T> set, IEnumerable<T> items)
    {
        if (set == null || items == null)
        {
            return;
        }

        foreach (var item in items)
        {
            set.Add(item);
        }
    }

    /// <summary>
    /// Localizes the label with a string-table id and format arguments, e.g.
    /// label.SetText("TID_CODE_LEVEL", 3). This is ZLocalizeLabel.SetText as an extension, so the
    /// text follows language changes.
    /// </summary>
    public static ZLocalizeLabel SetText(this Text label, string tid, params object[] args)
    {
        if (args == null || args.Length == 0)
        {
            return ZLocalizeLabel.SetText(label, tid);
        }
        return ZLocalizeLabel.SetText(label, tid, args);
    }
}
