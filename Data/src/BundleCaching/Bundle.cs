using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace BundleCaching
{
    /// <summary>
    /// One bundle of the BundleCache. Load downloads it from Bundles.RootPath + Url unless it is
    /// cached (IsLoaded), then, unless downloadOnly, opens its AssetBundle (Asset, IsCreated).
    /// IsLoaded and IsCreated also turn true on failure; IsError and Error tell it.
    /// </summary>
    public class Bundle
    {
        private readonly BundleCache _cache;

        internal Bundle(BundleCache cache, string url)
        {
            _cache = cache;
            Url = url;
        }

        public string Url { get; private set; }

        public AssetBundle Asset { get; private set; }

        public bool IsLoaded { get; private set; }

        public bool IsCreated { get; private set; }

        public bool IsError { get; private set; }

        public bool IsFreeSpaceError { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// 0 while downloading, 1 once the file is on disk.
        /// </summary>
        public float LoadingProgress { get; private set; }

        /// <summary>
        /// Clearing the flags here lets a bundle that is already cached, or that failed before, be
        /// loaded again from a clean state.
        /// </summary>
        public void Load(Action<Bundle> callback, bool downloadOnly)
        {
            IsLoaded = false;
            IsCreated = false;
            IsError = false;
            IsFreeSpaceError = false;
            Error = null;
            LoadingProgress = 0;
            Core.Instance.StartCoroutine(LoadCoroutine(callback, downloadOnly));
        }

        /// <summary>
        /// Closes the AssetBundle; the file stays in the cache.
        /// </summary>
        public void Unload()
        {
            if (Asset != null)
            {
                // With false, objects already taken from the bundle stay alive; only the bundle
                // itself is closed.
                Asset.Unload(false);
            }
            Asset = null;
            IsCreated = false;
        }

        public override string ToString()
        {
            return Url;
        }

        private IEnumerator LoadCoroutine(Action<Bundle> callback, bool downloadOnly)
        {
            var path = _cache.GetFilePath(Url);
            // IsCached needs both the index entry and the file on disk, so a deleted file is
            // downloaded again.
            if (!_cache.IsCached(Url))
            {
                using (var www = new WWW(Bundles.RootPath + Url))
                {
                    yield return www;
                    if (www.error != null)
                    {
                        SetError(www.error);
                    }
                    else if (BundleCache.GetDiskFreeSpace() < www.bytes.Length)
                    {
                        IsFreeSpaceError = true;
                        SetError("Not enough free disk space");
                    }
                    else
                    {
                        File.WriteAllBytes(path, www.bytes);
                        // The index file changes only when BundleCache.Flush runs.
                        _cache.Add(this);
                    }
                }
            }
            // Progress reaches 1 even after a failed download.
            LoadingProgress = 1;
            IsLoaded = true;

            if (!IsError && !downloadOnly)
            {
                using (var www = new WWW("file://" + path))
                {
                    yield return www;
                    if (www.error != null)
                    {
                        SetError(www.error);
                    }
                    else
                    {
                        Asset = www.assetBundle;
                    }
                }
            }
            // This is set even when opening was skipped or failed; in that case Asset stays null.
            IsCreated = true;

            if (callback != null)
            {
                // The callback runs once, after both stages, whether they succeeded or not.
                callback(this);
            }
        }

        private void SetError(string error)
        {
            IsError = true;
            Error = error;
        }
    }
}
