using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The asset bundles of the game by kind. With local loading (IsLocalLoading) the bundle
/// "a/b.unity3d" is read through Resources.Load("bundles/a/b.unity3d"): the bundle files keep their
/// own folder under Resources, apart from the other resources.
/// Files, RootPath and IsPreloadDone are filled by BundlesPreloader when bundles come from the CDN.
/// </summary>
public static class Bundles
{
    public static readonly Loader Configs = new Loader("Configs");
    public static readonly Loader Textures = new Loader("Textures");
    public static readonly Loader Sprites = new Loader("Sprites");
    public static readonly Loader Prefabs = new Loader("Prefabs");
    public static readonly Loader Sounds = new Loader("Sounds");

    public static bool IsLocalLoading = true;

    public static bool IsPreloadDone;

    public static string RootPath = string.Empty;

    public static Dictionary<string, FileDefinition> Files;

    /// <summary>
    /// Forgets every loaded asset, e.g. when the game stops.
    /// </summary>
    public static void Clean()
    {
        Configs.Clean();
        Textures.Clean();
        Sprites.Clean();
        Prefabs.Clean();
        Sounds.Clean();
    }

    /// <summary>
    /// Loads the bundles of one kind and keeps each loaded asset by its path until UnloadAsset.
    /// </summary>
    public class Loader
    {
        private const string LocalFolder = "bundles/";

        private readonly string _name;
        private readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        public Loader(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Loads the bundle at path and hands its asset to the waiter's callback: on the next frame,
        /// or at once when async is false. version is the bundle's cache version.
        /// </summary>
        public void Load<T>(LoadWaiter<T> waiter, string path, bool async = true, int version = 1) where T : Object
        {
            var asset = GetAsset<T>(path);
            if (!async)
            {
                Deliver(waiter.Callback, asset, path);
                return;
            }
            Core.Instance.StartCoroutine(DeliverCoroutine(waiter.Callback, asset, path));
        }

        /// <summary>
        /// Loads the bundle name and hands its asset (a file of type extension inside it) to callback
        /// on the next frame.
        /// </summary>
        public void LoadAsset<T>(string name, string extension, Action<T> callback) where T : Object
        {
            var asset = GetAsset<T>(name);
            Core.Instance.StartCoroutine(DeliverCoroutine(callback, asset, name));
        }

        /// <summary>
        /// Loads the bundle name and hands its asset to callback on the next frame.
        /// </summary>
        public void LoadAssetAsync<T>(string name, Action<T> callback) where T : Object
        {
            var asset = GetAsset<T>(name);
            Core.Instance.StartCoroutine(DeliverCoroutine(callback, asset, name));
        }

        /// <summary>
        /// Forgets the loaded asset of path; the next Load reads it again.
        /// </summary>
        public void UnloadAsset(string path, bool unloadAllObjects = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            _assets.Remove(path);
        }

        public void Clean()
        {
            _assets.Clear();
        }

        private T GetAsset<T>(string path) where T : Object
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            Object asset;
            if (_assets.TryGetValue(path, out asset) && asset is T)
            {
                return (T)asset;
            }
            var loaded = Resources.Load<T>(LocalFolder + path);
            if (loaded == null)
            {
                Core.LogWarning("Bundles.{0}: no asset for '{1}'", _name, path);
                return null;
            }
            _assets[path] = loaded;
            return loaded;
        }

        private IEnumerator DeliverCoroutine<T>(Action<T> callback, T asset, string path) where T : Object
        {
            yield return null;
            Deliver(callback, asset, path);
        }

        private void Deliver<T>(Action<T> callback, T asset, string path) where T : Object
        {
            if (asset != null)
            {
                Core.LogVerbose("Bundles.{0}: loaded '{1}'", _name, path);
            }
            if (callback != null)
            {
                callback(asset);
            }
        }
    }
}
