/*
 * Holds game-side helpers that do not depend on one another: a handler that toggles a waiting
 * dialog, reflection-based JSON serialization of fields, arrays, lists and dictionaries, a debug
 * UI event, a community dialog whose items report clicks back to it, and a family of typed
 * comparers plus a small object pool. In the serializer, SaveArray and SaveDic call each other for
 * nested containers, and ReadArray and ReadDict mirror them when reading. Primitives and strings
 * are written as strings so that the readers can turn them back with Convert.ChangeType. The
 * dialog and item classes pair listener registration in OnEnable or Init with removal in
 * OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System;
using System.IO;

#region   ZDebugExt
public static class ConsoleProDebug
{
    public static void Clear() {}
    public static void LogToFilter( string inLog, string inFilterName) {}
    public static void Watch( string inName, string inValue) {}
}

/// <summary>
/// Keeps the component passed at construction and remembers whether the offline waiting dialog is
/// shown, so repeated requests for the same state do nothing.
/// </summary>
internal class DefaultHandler : INetworkStateHandler
{
    protected ZGameEventComponent _ec;
    bool watingDisplay = false;

    public DefaultHandler(ZGameEventComponent ec)
    {
        this._ec = ec;
    }

    /// <summary>
    /// Only a change of state reaches the dialog: calling with true twice shows it once, and a
    /// later false hides it.
    /// </summary>
    void ShowWaiting(bool value) {
        if (watingDisplay == value)
        {
            return;
        }

        watingDisplay = value;
        if (watingDisplay)
        {
            ZMainWaitingDialog.ShowWaiting("TID_CODE_OFF_LINE");
        }
        else
        {
            ZMainWaitingDialog.HideWaiting();
        }
    }
}
#endregion

/// <summary>
/// T only types the data argument of SaveField and ReadField; the container methods take any object
/// and work through reflection.
/// </summary>
public static class DataSerializer<T>
{
    
    /// <summary>
    /// Stores the field's value as its ToString text under the field name; a null value writes
    /// nothing, so the key is absent rather than holding null.
    /// </summary>
    public static void SaveField(FieldInfo field, T data, JSONObject json)
    {
        var val = field.GetValue(data);
        if (val != null) json.SetField(field.Name, val.ToString());
    }
    
    /// <summary>
    /// A missing key leaves the field unchanged. The stored text is converted with
    /// Convert.ChangeType, so only types that conversion can build from a string round-trip, e.g.
    /// "42" into an int field gives 42.
    /// </summary>
    public static void ReadField(FieldInfo field, T data, JSONObject json)
    {
        if (!json.HasField(field.Name)) return;
        var str = json.GetField(field.Name).str;
        field.SetValue(data, Convert.ChangeType(str, field.FieldType));
    }

    /// <summary>
    /// Takes the element type from the first generic argument for lists or from the array element
    /// type, then picks one branch for the whole collection. Null elements are skipped, so the
    /// positions of later elements shift down by one in the output.
    /// </summary>
    public static JSONObject SaveArray(object data)
    {
        var infoType = data.GetType();
        System.Type aType;
        if (infoType.IsGenericType) aType = infoType.GetGenericArguments()[0];
        else aType = infoType.GetElementType();
        var ies = data as IEnumerable;
        var arr = JSONObject.arr;
        if (aType.IsPrimitive || aType == typeof(string))
        {//基本类型数组list
            foreach (var inst in ies)
            {
                if (inst == null) continue;
                arr.Add(inst.ToString());
            }
        }
        else if (typeof(IJsonUserData).IsAssignableFrom(aType))
        {//继承至IJSONUSERDATA接口的类型数组list
            foreach (var inst in ies)
            {
                if (inst == null) continue;
                arr.Add(((IJsonUserData)inst).ToJson());
            }
        }
        else if (typeof(IDictionary).IsAssignableFrom(aType))
        {//字典数组list
            foreach (var inst in ies)
            {
                if (inst == null) continue;
                arr.Add(SaveDic(inst));
            }
        }
        else if (IsArrayOrList(aType))
        {//嵌套数组(多维)
            // Nested containers recurse, so an int[][] becomes an array of arrays of strings.
            foreach (var inst in ies)
            {
                if (inst == null) continue;
                arr.Add(SaveArray(inst));
            }
        }
        else
        {
            // An unsupported element type is only logged; the method still returns the empty
            // array.
            Debug.LogError("数组或者List的元素类型暂不支持序列化");
        }
        return arr;
    }

    /// <summary>
    /// Expects a generic dictionary whose first two generic arguments are the key and value types.
    /// </summary>
    public static JSONObject SaveDic(object data)
    {
        var ie = data as IEnumerable;
        var types = data.GetType().GetGenericArguments();
        var keyType = types[0];
        var vType = types[1];
        
        // Key and Value are looked up once on the first entry and reused for every entry; an empty
        // dictionary leaves them null, but then no loop body runs and an empty object is returned.
        PropertyInfo pdKey = null, pdValue = null;
        foreach (var inst in ie) {
            pdKey = inst.GetType().GetProperty("Key");
            pdValue = inst.GetType().GetProperty("Value");
            break;
        }
        var json = JSONObject.obj;
        // Keys must be primitive or string because they become JSON field names through ToString;
        // entries with a null value are left out.
        if (keyType.IsPrimitive || keyType == typeof(string))//key是基础类型
        {
            if (vType.IsPrimitive || vType == typeof(string))
            {//value是基础类型
                foreach (var inst in ie)
                {
                    var key = pdKey.GetValue(inst, null);
                    var val = pdValue.GetValue(inst, null);
                    if (val == null) continue;
                    json.AddField(key.ToString(), val.ToString());
                }
            }
            else if (typeof(IJsonUserData).IsAssignableFrom(vType))
            {//value是实现IJsonUserData接口的类型
                foreach (var inst in ie)
                {
                    var key = pdKey.GetValue(inst, null);
                    var val = pdValue.GetValue(inst, null);
                    if (val == null) continue;
                    json.AddField(key.ToString(), ((IJsonUserData)val).ToJson());
                }
            }
            else if (typeof(IDictionary).IsAssignableFrom(vType))
            {//value为字典类型
                foreach (var inst in ie)
                {
                    var key = pdKey.GetValue(inst, null);
                    var val = pdValue.GetValue(inst, null);
                    if (val == null) continue;
                    json.AddField(key.ToString(), SaveDic(val));
                }
            }
            else if (IsArrayOrList(vType))
            {
                foreach (var inst in ie)
                {
                    var key = pdKey.GetValue(inst, null);
                    var val = pdValue.GetValue(inst, null);
                    if (val == null) continue;
                    json.AddField(key.ToString(), SaveArray(val));
                }
            }
            else if (vType == typeof(JSONObject))
            {
                // JSONObject values are added as they are, without conversion.
                foreach (var inst in ie)
                {
                    var key = pdKey.GetValue(inst, null);
                    var val = pdValue.GetValue(inst, null);
                    if (val == null) continue;
                    json.AddField(key.ToString(), val as JSONObject);
                }
            }
            else
            {
                Debug.LogError("字典的value类型暂不支持序列化" + vType);
            }
        }
        else
        {
            Debug.LogError("字典的key类型暂不支持序列化" + keyType);
        }
        return json;
    }

    /// <summary>
    /// Builds the dictionary with its parameterless constructor and fills it through its Add method
    /// found by reflection, converting each JSON key string back to the key type, e.g. "7" to 7 for
    /// an int key.
    /// </summary>
    public static object ReadDict(JSONObject obj, System.Type type)
    {
        var types = type.GetGenericArguments();
        var keyType = types[0];
        var vType = types[1];
        var dict = Activator.CreateInstance(type);
        var m = type.GetMethod("Add");
        if (keyType.IsPrimitive || keyType == typeof(string))
        {
            for (int i = 0; i < obj.Count; ++i)
            {
                var str = obj.keys[i];
                var key = Convert.ChangeType(str, keyType);
                object value = null;
                if (vType.IsPrimitive || vType == typeof(string))
                {//value是基础类型
                    // The ref overload of GetField reads the stored text, matching SaveDic, which
                    // wrote primitive values as strings.
                    var s = (string)null;
                    obj.GetField(ref s, str);
                    value = Convert.ChangeType(s, vType);
                }
                else if (typeof(IJsonUserData).IsAssignableFrom(vType))
                {//value实现IJsonUserData的类型
                    var o = obj.GetField(str);
                    // The value type needs a parameterless constructor; the new instance then
                    // loads itself from the JSON node.
                    var user = Activator.CreateInstance(vType) as IJsonUserData;
                    user.FromJson(o);
                    value = user;
                }
                else if (typeof(IDictionary).IsAssignableFrom(vType))
                {
                    var o = obj.GetField(str);
                    value = ReadDict(o, vType);
                }
                else if (IsArrayOrList(vType))
                {
                    var o = obj.GetField(str);
                    value = ReadArray(o, vType);
                }
                else if (vType == typeof(JSONObject))
                {
                    var o = obj.GetField(str);
                    value = o;
                }
                else
                {
                    // For an unsupported value type the value stays null and is still passed to
                    // Add.
                    Debug.LogError("字典的value类型暂不支持序列化" + vType);
                }
                m.Invoke(dict, new object[] { key, value });
            }
        }
        else
        {
            Debug.LogError("字典的key类型暂不支持序列化" + keyType);
        }
        return dict;
    }
 
    /// <summary>
    /// True for arrays and for enumerable types with exactly one generic argument: List&lt;int&gt;
    /// qualifies, Dictionary&lt;int, string&gt; has two arguments and does not, and string is not
    /// generic and does not.
    /// </summary>
    public static bool IsArrayOrList(System.Type type)
    {
        return type != null && (type.IsArray || (typeof(IEnumerable).IsAssignableFrom(type) && type.GetGenericArguments().Length == 1));
    }
    
    /// <summary>
    /// Creates the target with the JSON element count when it is an array, or empty when it is a
    /// list, and picks SetValue(object, int) or Add to store each element.
    /// </summary>
    public static object ReadArray(JSONObject obj, System.Type type)
    {
        int count = obj.Count;
        System.Type aType;
        object arr;
        MethodInfo m;
        if (type.IsArray)
        {
            aType = type.GetElementType();
            arr = Array.CreateInstance(aType, count);
            m = type.GetMethod("SetValue", new[] { typeof(object), typeof(int) });
        }
        else
        {
            arr = Activator.CreateInstance(type);
            aType = type.GetGenericArguments()[0];
            m = type.GetMethod("Add");
        }
        for (int i = 0; i < count; ++i)
        {
            object value = null;
            if (aType.IsPrimitive || aType == typeof(string))
            {//元素是基础类型
                // Elements are read from their string form, matching SaveArray, which wrote
                // primitives with ToString.
                value = Convert.ChangeType(obj[i].str, aType);
            }
            else if (typeof(IJsonUserData).IsAssignableFrom(aType))
            {//元素是实现IJsonUserData的类型
                var user = Activator.CreateInstance(aType) as IJsonUserData;
                user.FromJson(obj[i]);
                value = user;
            }
            else if (typeof(IDictionary).IsAssignableFrom(aType))
            {//元素是字典类型
                value = ReadDict(obj[i], aType);
            }
            else if (IsArrayOrList(aType))
            {//元素也是数组List类型(多维数组)
                value = ReadArray(obj[i], aType);
            }
            else
            {
                Debug.LogError("数组或者List的元素类型暂不支持序列化" + aType);
            }
            // A null value is skipped: in an array the slot keeps its default, while in a list
            // nothing is added and later elements move up.
            if (type.IsArray)
            {
                value = Convert.ChangeType(value, aType);
                if (value != null) m.Invoke(arr, new[] { value, i });
            }
            else
            {
                if (value != null) m.Invoke(arr, new[] { value });
            }
        }
        return arr;
    }
}


namespace DebugEvents
{
    public class DebugUIInfo : ZGameEventBase<DebugUIInfo>
    {
        public UIINFO_MODE uiInfoMode;
        public string name;
        public DebugUIInfo() {
            
        }

        /// <summary>
        /// Gets an instance from the base class's parameterless Create and then sets both fields on
        /// it, so callers receive a filled event in one call.
        /// </summary>
        public static DebugUIInfo Create(UIINFO_MODE uiInfoMode, string name)
        {
            DebugUIInfo ev = DebugUIInfo.Create();
            ev.uiInfoMode = uiInfoMode;
            ev.name = name;
            return ev;
        }

    }
}

namespace DebugEvents.community
{
    /// <summary>
    /// Sets its localized title and wires its close button and items each time it is enabled,
    /// routing item clicks to onClickGo.
    /// </summary>
    public class ZCommunityDialog : ZGameDialogBase
    {
        public UnityEngine.UI.Text textTitle;
        public UnityEngine.UI.Button btnClose;
        //0是fb 1是twitter 2是ins
        public List<ZCommunityItem> items = new List<ZCommunityItem>(); 

        void OnEnable()
        {
            ZLocalizeLabel.SetText(textTitle, "TID_UI_COMMUNITY");
            btnClose.onClick.AddListener(OnClose);
            // Passes only with exactly three items, matching indexes 0 to 2; any other count logs
            // an error and leaves the items without descriptions or listeners.
            if ((items.Count-1)==2)
            {
                items[0].Init("TID_UI_COMMUNITY_FB_DESC", ECommunityType.Facebook, onClickGo);
                items[1].Init("TID_UI_COMMUNITY_TWITTER_DESC", ECommunityType.Twitter, onClickGo);
                items[2].Init("TID_UI_COMMUNITY_INS_DESC", ECommunityType.Instagra, onClickGo);
            }
            else
            {
                Debug.LogError("ZCommunityItem count is error");
            }
        }

        /// <summary>
        /// Removing all close listeners balances the AddListener in OnEnable, so a dialog enabled
        /// again does not call OnClose twice per click.
        /// </summary>
        void OnDisable() {
            btnClose.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Each community type opens its address from ZGameConfig; a type not listed does nothing.
        /// </summary>
        private void onClickGo(ECommunityType type)
        {
            switch (type)
            {
                case ECommunityType.Facebook: Application.OpenURL(ZGameConfig.FackBook_Url); break;
                case ECommunityType.Twitter: Application.OpenURL(ZGameConfig.Twitter_Url); break;
                case ECommunityType.Instagra: Application.OpenURL(ZGameConfig.Instagra_Url); break;
            }
        }
    }

    public class ZCommunityItem : ZComponentBase
    {
        public UnityEngine.UI.Text textDesc;
        public UnityEngine.UI.Button btnGo;

        private ECommunityType type;
        /// <summary>
        /// Sets the localized description, stores the type, and adds a listener that passes the
        /// type argument to the callback, skipping the call when the callback is null. Each call
        /// adds another listener, so OnDisable must clear them before Init runs again or one click
        /// would fire the callback more than once.
        /// </summary>
        public void Init(string key, ECommunityType type, Action<ECommunityType> clickCallBack) {
            ZLocalizeLabel.SetText(textDesc, key);
            this.type = type;
            btnGo.onClick.AddListener(() => {
                if (null != clickCallBack) {
                    clickCallBack(type);
                }
            });
        }

        void OnDisable() {
            btnGo.onClick.RemoveAllListeners();
        }
    }
}

namespace DevCore
{
    /// <summary>
    /// The derived class names itself as DefaultClass, so Instance is created once per derived type
    /// and typed as that type. Derived classes supply the typed Compare, Equals and GetHashCode,
    /// and the explicit members below adapt them to the non-generic interfaces.
    /// </summary>
    public abstract class DefaultComparer<T, DefaultClass> : IComparerCommon<T> where DefaultClass : DefaultComparer<T, DefaultClass>, new()
    {
        public static readonly DefaultClass Instance = new DefaultClass();

        public abstract int Compare(T x, T y);

        public abstract bool Equals(T x, T y);

        public abstract int GetHashCode(T x);

        #region 私有方法（这些方法的作用主要是为了兼容外部使用)

        protected DefaultComparer()
        {
        }

        /// <summary>
        /// Null sorts before any non-null value and two nulls compare equal; objects that are not
        /// both T throw ArgumentException.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            if (x == null) return (y == null) ? 0 : -1;
            if (y == null) return 1;
            if (x is T && y is T)
            {
                return Compare((T)x, (T)y);
            }
            throw new ArgumentException("InvalidArgumentForComparison");
        }

        /// <summary>
        /// The reference check returns true for the same object or two nulls; boxed value types are
        /// usually distinct objects and fall through to the typed Equals.
        /// </summary>
        bool IEqualityComparer.Equals(object x, object y)
        {
            if (x == y) return true;
            if (x == null || y == null) return false;

            if (x is T && y is T)
            {
                return Equals((T)x, (T)y);
            }
            throw new ArgumentException("InvalidArgumentForComparison");
        }

        /// <summary>
        /// Null hashes to 0; any other object that is not T throws.
        /// </summary>
        int IEqualityComparer.GetHashCode(object obj)
        {
            if (obj == null) return 0;
            if (obj is T)
            {
                return GetHashCode((T)obj);
            }
            throw new ArgumentException("InvalidArgumentForComparison");
        }
        #endregion
    }

    public class GuidComparer : DefaultComparer<Guid, GuidComparer>
    {
        public override int Compare(Guid x, Guid y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(Guid x, Guid y)
        {
            return x == y;
        }

        public override int GetHashCode(Guid x)
        {
            return x.GetHashCode();
        }
    }

    public class IPEndPointComparer : DefaultComparer<System.Net.IPEndPoint, IPEndPointComparer>
    {
        /// <summary>
        /// Orders by the numeric address value first and by port only when addresses match, e.g.
        /// the same address with ports 80 and 443 gives a negative result. Both endpoints must be
        /// non-null, since their Address is read.
        /// </summary>
        public override int Compare(System.Net.IPEndPoint x, System.Net.IPEndPoint y)
        {
            int result = x.Address.Address.CompareTo(y.Address.Address);
            return result == 0 ? x.Port.CompareTo(y.Port) : result;
        }

        public override bool Equals(System.Net.IPEndPoint x, System.Net.IPEndPoint y)
        {
            // Two nulls are equal, one null is not, and otherwise IPEndPoint.Equals decides.
            bool isxnull = x == null, isynull = y == null;
            return (isxnull && isynull) || (!isxnull && !isynull && x.Equals(y));
        }

        public override int GetHashCode(System.Net.IPEndPoint obj)
        {
            return obj.GetHashCode();
        }
    }

    public class DecimalComparer : DefaultComparer<decimal, DecimalComparer>
    {
        public override int Compare(decimal x, decimal y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(decimal x, decimal y)
        {
            return x == y;
        }

        public override int GetHashCode(decimal obj)
        {
            return obj.GetHashCode();
        }
    }

    public class DoubleComparer : DefaultComparer<double, DoubleComparer>
    {
        /// <summary>
        /// Compare uses CompareTo, which ranks NaN below every number and equal to another NaN,
        /// while Equals uses ==, for which NaN never equals NaN.
        /// </summary>
        public override int Compare(double x, double y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(double x, double y)
        {
            return x == y;
        }

        public override int GetHashCode(double obj)
        {
            return obj.GetHashCode();
        }
    }

    public class IntComparer : DefaultComparer<int, IntComparer>
    {
        public override int Compare(int x, int y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(int x, int y)
        {
            return x == y;
        }

        public override int GetHashCode(int obj)
        {
            // An int is its own hash code.
            return obj;
        }
    }

    public class LongComparer : DefaultComparer<long, LongComparer>
    {
        public override int Compare(long x, long y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(long x, long y)
        {
            return x == y;
        }

        public override int GetHashCode(long obj)
        {
            return obj.GetHashCode();
        }
    }

    public class ByteComparer : DefaultComparer<byte, ByteComparer>
    {
        public override int Compare(byte x, byte y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(byte x, byte y)
        {
            return x == y;
        }

        public override int GetHashCode(byte obj)
        {
            // The byte's value, 0 to 255, is used directly as the hash.
            return obj;
        }
    }

    public class DateTimeComparer : DefaultComparer<DateTime, DateTimeComparer>
    {
        public override int Compare(DateTime x, DateTime y)
        {
            return x.CompareTo(y);
        }

        public override bool Equals(DateTime x, DateTime y)
        {
            return x == y;
        }

        public override int GetHashCode(DateTime obj)
        {
            return obj.GetHashCode();
        }
    }

    /// <summary>
    /// Reuses instances made by the creator delegate and keeps at most m_size idle ones; the
    /// cleaner runs on every pushed instance and the destroyer on those that do not fit.
    /// </summary>
    public class EasyPool<T>    //临时对象池
    {
        List<T> m_pool;
        int m_size;

        Func<T> m_creator;
        Action<T> m_cleanner;
        Action<T> m_destoryer;

        public EasyPool(int poolSize, Func<T> creator, Action<T> cleanner, Action<T> destoryer)
        {
            m_cleanner = cleanner; m_creator = creator; m_destoryer = destoryer;

            // A size below 1 means no practical limit: 0 and -5 both become int.MaxValue.
            m_size = poolSize < 1 ? (int.MaxValue) : poolSize;
            m_pool = new List<T>(8);
        }

        /// <summary>
        /// An empty pool creates a new instance; otherwise the oldest pooled one at index 0 is
        /// taken, which shifts the rest of the list down.
        /// </summary>
        public T Pop()
        {
            T res;

            if (m_pool.Count < 1)
            {
                res = m_creator();
            }
            else
            {
                res = m_pool[0];
                m_pool.RemoveAt(0);
            }

            return res;
        }

        /// <summary>
        /// Cleaning happens before the capacity check, so an instance that is then destroyed is
        /// cleaned first. With size 2 and two idle items, a third push destroys the instance.
        /// </summary>
        public void Push(T inst)
        {
            m_cleanner(inst);

            if (m_pool.Count < m_size)
                m_pool.Add(inst);
            else
                m_destoryer(inst);
        }

        /// <summary>
        /// Applies the single-item rule to each element in order, so once the pool fills, every
        /// remaining element is destroyed.
        /// </summary>
        public void Push(IEnumerable<T> insts)
        {
            foreach (T inst in insts)
            {
                m_cleanner(inst);

                if (m_pool.Count < m_size)
                    m_pool.Add(inst);
                else
                    m_destoryer(inst);
            }
        }
    }
}
