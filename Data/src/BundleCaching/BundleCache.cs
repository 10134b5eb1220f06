using System.Collections.Generic;
using System.IO;
using SimpleJson;
using UnityEngine;

namespace BundleCaching
{
    /// <summary>
    /// The game's own cache of downloaded bundles (Parameters.CustomCaching): one file per bundle
    /// under persistentDataPath/bundles, and an index of the cached URLs that Flush writes.
    /// </summary>
    public class BundleCache
    {
        private const string IndexFileName = "index.json";

        private readonly Dictionary<string, Bundle> _bundles = new Dictionary<string, Bundle>();
        private readonly string _folder;

        public static BundleCache Instance { get; private set; }

        public static bool HasInstance
        {
            get { return Instance != null; }
        }

        /// <summary>
        /// Creates the cache once and reads its index; IsReady is true once the index is read.
        /// </summary>
        public static void Create()
        {
            if (Instance != null)
            {
                return;
            }
            Instance = new BundleCache();
        }

        /// <summary>
        /// Free bytes on the disk that holds the cache.
        /// </summary>
        public static long GetDiskFreeSpace()
        {
            var root = Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath));
            return new DriveInfo(root).AvailableFreeSpace;
        }

        private BundleCache()
        {
            _folder = Path.Combine(Application.persistentDataPath, "bundles");
            Directory.CreateDirectory(_folder);
            var indexPath = Path.Combine(_folder, IndexFileName);
            if (File.Exists(indexPath))
            {
                var index = JSON.Parse(File.ReadAllText(indexPath));
                if (index != null && index.AsArray != null)
                {
                    foreach (JSONNode url in index.AsArray)
                    {
                        if (File.Exists(GetFilePath(url.Value)))
                        {
                            _bundles[url.Value] = new Bundle(this, url.Value);
                        }
                    }
                }
            }
            Core.Log("BundleCache: {0} cached bundles in {1}", _bundles.Count, _folder);
            IsReady = true;
        }

        public bool IsReady { get; private set; }

        /// <summary>
        /// The cached bundles by URL.
        /// </summary>
        public IDictionary<string, Bundle> Bundles
        {
            get { return _bundles; }
        }

        /// <summary>
        /// The bundle of url: the cached one, or a new one that is cached when it is downloaded.
        /// </summary>
        public Bundle Get(string url)
        {
            Bundle bundle;
            if (!_bundles.TryGetValue(url, out bundle))
            {
                bundle = new Bundle(this, url);
            }
            return bundle;
        }

        public bool IsCached(string url)
        {
            return _bundles.ContainsKey(url) && File.Exists(GetFilePath(url));
        }

        public void Remove(Bundle bundle)
        {
            _bundles.Remove(bundle.Url);
            var path = GetFilePath(bundle.Url);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Writes the index of the cached URLs.
        /// </summary>
        public void Flush()
        {
            var index = new JSONArray();
            foreach (var url in _bundles.Keys)
            {
                index.Add(url);
            }
            File.WriteAllText(Path.Combine(_folder, IndexFileName), index.ToString());
        }

        internal string GetFilePath(string url)
        {
            return Path.Combine(_folder, Helper.MD5(url) + ".unity3d");
        }

        internal void Add(Bundle bundle)
        {
            _bundles[bundle.Url] = bundle;
        }
    }
}
