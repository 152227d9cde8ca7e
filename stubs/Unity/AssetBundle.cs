// Stand-in for Unity's asset bundles (AssetBundle, AssetBundleRequest, AssetBundleCreateRequest,
// AssetBundleManifest), Hash128 and the bundle Caching. An asset bundle here is a folder: its
// assets are the files in it, read the way Resources reads its folder (text files give TextAsset,
// a .prefab file a prefab through Resources.prefabReader, other assets a blank placeholder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A 128-bit hash; Parse reads hex digits, ToString writes 32 of them.</summary>
    public struct Hash128 : IEquatable<Hash128>
    {
        ulong u64_0, u64_1;

        public Hash128(ulong u64_0, ulong u64_1) { this.u64_0 = u64_0; this.u64_1 = u64_1; }

        /// <summary>False only for the all-zero hash (the default).</summary>
        public bool isValid { get { return u64_0 != 0 || u64_1 != 0; } }

        /// <summary>
        /// Reads up to 32 hex digits, two a byte, low byte of the first half first (the inverse of
        /// ToString). A character that is not a hex digit counts as 0; missing digits are 0.
        /// </summary>
        public static Hash128 Parse(string hashString)
        {
            var bytes = new byte[16];
            if (hashString != null)
            {
                int n = Math.Min(32, hashString.Length);
                for (int i = 0; i < n; i++)
                {
                    int v = Uri.IsHexDigit(hashString[i]) ? Uri.FromHex(hashString[i]) : 0;
                    bytes[i / 2] |= (byte)(i % 2 == 0 ? v << 4 : v);
                }
            }
            return new Hash128(BitConverter.ToUInt64(bytes, 0), BitConverter.ToUInt64(bytes, 8));
        }

        public override string ToString()
        {
            var bytes = BitConverter.GetBytes(u64_0).Concat(BitConverter.GetBytes(u64_1));
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }

        public bool Equals(Hash128 o) { return u64_0 == o.u64_0 && u64_1 == o.u64_1; }
        public override bool Equals(object o) { return o is Hash128 h && Equals(h); }
        public override int GetHashCode() { return (u64_0 ^ u64_1).GetHashCode(); }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
    }

    /// <summary>
    /// An asset bundle: a folder whose files are its assets. LoadAsset finds a file by its path in
    /// the folder or by its file name, with or without the extension, ignoring case. Each asset is
    /// read once and the same object is handed out again until the bundle is unloaded.
    /// </summary>
    public class AssetBundle : Object
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        readonly string folder;
        readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        AssetBundle(string folder)
        {
            this.folder = Path.GetFullPath(folder);
            name = Path.GetFileName(this.folder.TrimEnd(Path.DirectorySeparatorChar, '/'));
        }

        /// <summary>The bundle of the folder at path, or null (with an error logged) when there is none.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle(path);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            r.Finish();
            return r;
        }

        IEnumerable<string> Files()
        {
            if (!Directory.Exists(folder)) return Enumerable.Empty<string>();
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta") && !f.EndsWith(".manifest"))
                .OrderBy(f => f, StringComparer.Ordinal);
        }

        string Relative(string file) { return Path.GetRelativePath(folder, file).Replace('\\', '/'); }

        static string WithoutExtension(string p)
        {
            var ext = Path.GetExtension(p);
            return ext.Length > 0 ? p.Substring(0, p.Length - ext.Length) : p;
        }

        /// <summary>The files that answer to name: by relative path first, else by file name.</summary>
        string[] Find(string assetName)
        {
            if (string.IsNullOrEmpty(assetName)) return new string[0];
            var n = assetName.Replace('\\', '/');
            var files = Files().ToArray();
            var cmp = StringComparison.OrdinalIgnoreCase;
            var byPath = files.Where(f => string.Equals(Relative(f), n, cmp) || string.Equals(WithoutExtension(Relative(f)), n, cmp)).ToArray();
            if (byPath.Length > 0) return byPath;
            var fileName = n.Substring(n.LastIndexOf('/') + 1);
            return files.Where(f => string.Equals(Path.GetFileName(f), fileName, cmp) || string.Equals(Path.GetFileNameWithoutExtension(f), fileName, cmp)).ToArray();
        }

        public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName, typeof(T)) as T; }
        public Object LoadAsset(string assetName, Type type)
        {
            if (destroyed)
            {
                Debug.LogError("The AssetBundle '" + name + "' has been unloaded; cannot load " + assetName);
                return null;
            }
            if (type == null) type = typeof(Object);
            var key = ((assetName ?? "").ToLowerInvariant(), type);
            if (loaded.TryGetValue(key, out var hit) && hit != null) return hit;
            var files = Find(assetName);
            var obj = Read(files, type);
            if (obj != null)
            {
                if (!(obj is Component)) obj.name = Path.GetFileNameWithoutExtension(assetName);
                loaded[key] = obj;
            }
            return obj;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : Object { return LoadAssetAsync(assetName, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string assetName, Type type)
        {
            var r = new AssetBundleRequest();
            r.asset = LoadAsset(assetName, type);
            r.Finish();
            return r;
        }

        static Object Read(string[] files, Type type)
        {
            if (files.Length == 0) return null;
            var text = files.FirstOrDefault(f => textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
            if (type == typeof(AssetBundleManifest))
                return AssetBundleManifest.Parse(File.ReadAllText(text ?? files[0]));
            var prefab = files.FirstOrDefault(f => f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase));
            if ((type == typeof(GameObject) || type == typeof(Object)) && prefab != null && Resources.prefabReader != null)
                return Resources.prefabReader(prefab);
            if (typeof(Component).IsAssignableFrom(type) && prefab != null && Resources.prefabReader != null)
                return Resources.prefabReader(prefab).GetComponent(type);
            if ((type == typeof(TextAsset) || type == typeof(Object)) && text != null)
                return TextAsset.FromBytes(File.ReadAllBytes(text));
            if (type == typeof(Object))
            {
                // An untyped load gives what Unity imports the file as, where the stand-in has that type.
                var ext = Path.GetExtension(files[0]).ToLowerInvariant();
                if (ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".tga" || ext == ".psd") return Wiring.Blank(typeof(Texture2D));
                if (ext == ".mat") return Wiring.Blank(typeof(Material));
                if (ext == ".anim") return Wiring.Blank(typeof(AnimationClip));
                return null;
            }
            if (type == typeof(TextAsset) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
            return Wiring.Blank(type);
        }

        /// <summary>
        /// Unloads the bundle: it compares equal to null afterwards and loads nothing more. With
        /// unloadAllLoadedObjects, the assets it handed out are destroyed too.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (destroyed) return;
            if (unloadAllLoadedObjects)
                foreach (var o in loaded.Values) if (o != null) DestroyImmediate(o);
            loaded.Clear();
            destroyed = true;
        }
    }

    public class AssetBundleRequest : ResourceRequest { }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    /// <summary>
    /// The manifest of the bundles, read from a text file in a bundle: one bundle a line,
    /// "name: hash" (or "name=hash", or "name hash"); blank lines and lines starting with # are skipped.
    /// </summary>
    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();

        internal static AssetBundleManifest Parse(string text)
        {
            var m = new AssetBundleManifest();
            foreach (var raw in (text ?? "").Split('\n'))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                var parts = line.Split(new[] { ':', '=', ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                m.hashes[parts[0].Trim()] = parts.Length > 1 ? Hash128.Parse(parts[1].Trim()) : default(Hash128);
            }
            return m;
        }

        /// <summary>The bundle's hash; the all-zero (invalid) hash for a bundle the manifest does not list.</summary>
        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            return assetBundleName != null && hashes.TryGetValue(assetBundleName, out var h) ? h : default(Hash128);
        }
    }

    /// <summary>
    /// The cache of versioned bundle downloads: a copy of each fetched bundle folder under
    /// Application.temporaryCachePath/AssetBundles/&lt;bundle name&gt;/&lt;hash&gt;. A bundle is
    /// known by the last segment of its url, as in Unity.
    /// </summary>
    public static class Caching
    {
        public static string cachePath { get { return Path.Combine(Application.temporaryCachePath, "AssetBundles"); } }

        internal static string BundleName(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            var u = url;
            int q = u.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) u = u.Substring(0, q);
            u = u.TrimEnd('/', '\\');
            return u.Substring(u.LastIndexOfAny(new[] { '/', '\\' }) + 1);
        }

        internal static string VersionFolder(string url, Hash128 hash)
        {
            return Path.Combine(cachePath, BundleName(url), hash.ToString());
        }

        public static bool IsVersionCached(string url, Hash128 hash)
        {
            return hash.isValid && BundleName(url).Length > 0 && Directory.Exists(VersionFolder(url, hash));
        }

        /// <summary>Copies the fetched bundle folder into the cache under its version; returns the copy's folder.</summary>
        internal static string Store(string url, Hash128 hash, string sourceFolder)
        {
            var target = VersionFolder(url, hash);
            var temp = target + ".part";
            if (Directory.Exists(temp)) Directory.Delete(temp, true);
            foreach (var file in Directory.GetFiles(sourceFolder, "*", SearchOption.AllDirectories))
            {
                var dest = Path.Combine(temp, Path.GetRelativePath(sourceFolder, file));
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(file, dest, true);
            }
            Directory.CreateDirectory(temp);
            if (Directory.Exists(target)) Directory.Delete(target, true);
            Directory.Move(temp, target);
            return target;
        }

        public static bool ClearCache()
        {
            if (Directory.Exists(cachePath)) Directory.Delete(cachePath, true);
            return true;
        }
    }
}
