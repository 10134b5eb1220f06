/*
 * Downloads and caches the game's remote asset bundles before play starts, and drives a
 * load-screen progress bar while it does so. Preload starts one master coroutine that fetches a
 * versioned main.json and reads the CDN root, server address and other settings from it. It then
 * fetches a files list and downloads each bundle that is not yet cached, with at most ten
 * downloads in flight at once. Core.Params.CustomCaching chooses between two paths: one uses
 * Unity's WWW cache, and the other uses BundleCache, which also prunes cached bundles that are
 * absent from the list. Stages share state through the instance fields and report failure by
 * leaving a field null or empty or by setting _errorFlag. The callback runs only once
 * Bundles.IsPreloadDone is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BundleCaching;
using UnityEngine;
using Braredex.Vikings.Server.API;
using SimpleJson;
using Object = UnityEngine.Object;

/// <summary>
/// Both preload paths end by destroying the GameObject this component is attached to, so it should
/// sit on an object that exists only for preloading.
/// </summary>
public class BundlesPreloader : MonoBehaviour
{
    /// <summary>
    /// Caps concurrent bundle downloads: the download loops wait while _currLoadingCount is at or
    /// above this value. RemoveUnusedAssets also uses it as the threshold for wiping the whole
    /// Unity cache.
    /// </summary>
    private const int MAX_LOADING_COUNT = 10;
    private const int MAX_ATTEMPTS_COUNT = 3;
    private const string SHARED_DATA_URL = "resources/buildings/shared_data.unity3d";

    // file data
    private int _currLoadingCount;
    /// <summary>
    /// Counts downloads that finished successfully. The download loops wait until it equals
    /// _filesForLoading.Count.
    /// </summary>
    private int _loadedCount;
    /// <summary>
    /// Bundles that still need downloading, filled by the list-composing step and consumed by the
    /// download loop. It is reused across runs and cleared at the start of each one.
    /// </summary>
    private List<FileDefinition> _filesForLoading;

    /// <summary>
    /// Sum of FileDefinition.Size over _filesForLoading. Zero means nothing needs downloading, and
    /// the download stage is skipped.
    /// </summary>
    private long _totalMemory;

    /// <summary>
    /// Bytes counted as downloaded so far; the progress bar shows _loadedMemory / _totalMemory. On
    /// the custom-caching path it also includes partial progress of files still in flight.
    /// </summary>
    private long _loadedMemory;

    /// <summary>
    /// Set by any failing stage or download. Waiting loops poll it so they can stop early instead
    /// of waiting for a count that will never be reached.
    /// </summary>
    private bool _errorFlag;

    // json data
    private JSONNode _mainJson;

    /// <summary>
    /// Value of the "files" key in main.json. It stays empty when maintenance, an update or a
    /// missing value stops ParseMainJson, and that empty value halts the master coroutine.
    /// </summary>
    private string _filesAssetUrl;

    /// <summary>
    /// Parsed files list, one JSON object per bundle. Left null when loading or parsing fails, or
    /// when the list is empty.
    /// </summary>
    private JSONArray _filesJson;


    /// <summary>
    /// Fastest and slowest single-download times in seconds on the custom-caching path. They start
    /// at the extreme float values so that the first measured download replaces both.
    /// </summary>
    private double _minTime = float.MaxValue;
    private double _maxTime = float.MinValue;


    /// <summary>
    /// Entry point. When Bundles.IsLocalLoading is set, the callback runs at once and nothing is
    /// downloaded; otherwise the whole sequence runs as a coroutine and the callback fires at its
    /// end.
    /// </summary>
    public void Preload(Action callback)
    {
        Core.Log("Start preloading");
        if (Bundles.IsLocalLoading)
        {
            callback.Invoke();
            return;
        }

        StartCoroutine(MainJsonLoadCoroutine(callback));
    }

    /// <summary>
    /// Runs the stages in a fixed order: main.json, settings, the files list, pruning on the custom
    /// path, then the downloads. Each stage is awaited, and the shared field it fills is checked
    /// before the next stage starts. Any check that fails ends the coroutine silently, because the
    /// stage itself already reported the error.
    /// </summary>
    private IEnumerator MainJsonLoadCoroutine(Action callback)
    {

        // init
        yield return null;

        // Resets counters and flags so that a second call to Preload starts from a clean state.
        _loadedCount = 0;
        _totalMemory = 0;
        _loadedMemory = 0;

        _currLoadingCount = 0;

        _errorFlag = false;

        if (_filesForLoading == null)
        {
            _filesForLoading = new List<FileDefinition>();
        }
        else
        {
            _filesForLoading.Clear();
        }

        // Only the final shared-data step sets this back to true, so it marks whether the whole
        // sequence got through.
        Bundles.IsPreloadDone = false;

        _filesJson = null;

        // load main json
        Coroutine loadJsonCoroutine = StartCoroutine(LoadMainJson());
        yield return loadJsonCoroutine;
        if (_mainJson == null)
        {
            yield break;
        }

        // parse main json
        Coroutine parseJsonCoroutine = StartCoroutine(ParseMainJson());
        yield return parseJsonCoroutine;
        if (string.IsNullOrEmpty(_filesAssetUrl))
        {
            yield break;
        }

        // BundleCache must report IsReady before its Get, IsCached or Bundles members are used by
        // the stages below.
        if (Core.Params.CustomCaching)
        {
            BundleCache.Create();
            while (!BundleCache.Instance.IsReady)
            {
                yield return null;
            }
        }

        // load md5 file
        if (Core.Params.CustomCaching)
        {
            loadJsonCoroutine = StartCoroutine(LoadFilesAsset_v2());
        }
        else
        {
            loadJsonCoroutine = StartCoroutine(LoadFilesAsset());
        }
        yield return loadJsonCoroutine;
        if (_filesJson == null)
        {
            yield break;
        }

        // Pruning must come after the files list is known, because the list decides which cached
        // bundles are kept.
        if (Core.Params.CustomCaching)
        {
            loadJsonCoroutine = StartCoroutine(RemoveUnusedAssets());
            yield return loadJsonCoroutine;
        }

        // preload asssets
        if (Core.Params.CustomCaching)
        {
            loadJsonCoroutine = StartCoroutine(PreloadAssets_v2());
        }
        else
        {
            loadJsonCoroutine = StartCoroutine(PreloadAssets());
        }
        yield return loadJsonCoroutine;
        // Runs after all downloads, to release memory left over from parsing and downloading.
        Core.GCCollect();

        // Any stage that ended early leaves this false, so the callback is skipped.
        if (!Bundles.IsPreloadDone)
        {
            yield break;
        }
        callback.Invoke();
    }

    #region Main json preloading

    /// <summary>
    /// Builds the platform- and version-specific URL of main.json, downloads it and parses it into
    /// _mainJson. On any failure _mainJson stays null and a connection error is raised.
    /// </summary>
    private IEnumerator LoadMainJson()
    {
        _mainJson = null;

        // download json file
        string mainJsonUrl = "https://live.example/vikings/";
        if (Core.Params.Version != null)
        {
            // Example: version 1.2.3 on a non-iOS device gives ".../vikings/versions/1.2.3/and_"
            // followed by the TextureCompression value and "/main.json".
            mainJsonUrl += "versions/" + Core.Params.Version.Major + '.' + Core.Params.Version.Minor + '.' +
                           Core.Params.Version.Build;
        }

        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            mainJsonUrl += "/and_" + Core.Params.TextureCompression;
        }
        else
        {
            // iOS always uses the PVRTC set, with a "_low" suffix when the low-texture config is
            // on.
            mainJsonUrl += "/ios_pvrtc";
            if (Core.Params.LowTexturesConfig)
            {
                mainJsonUrl += "_low";
            }
        }

        mainJsonUrl += "/main.json";

        {
            // Resets the load screen to an empty, visible progress bar before the first download.
            Ngui.gui.LoadScreenPanel.Progress = 0;
            Ngui.gui.LoadScreenPanel.Text = string.Empty;
            Ngui.gui.LoadScreenPanel.ProgressVisible = true;
            Ngui.gui.LoadScreenPanel.WaitAnimationVisible = true;
            Ngui.gui.LoadScreenPanel.Color = Color.white;
            if (Core.Params.IsDebug)
            {
                Ngui.gui.LoadScreenPanel.DebugText = "Downloading main.json";
            }
            yield return null;
            Core.Log("Downloading main.json: {0}", mainJsonUrl);
            // Appends the current UTC millisecond (0 to 999) as a "hash" query value, so the
            // request URL varies between calls.
            using (WWW www = new WWW(mainJsonUrl + "?hash=" + DateTime.UtcNow.Millisecond))
            {
                yield return www;

                if (www.error != null)
                {


                    Core.LogWarning("WWW download:'{0}'.\nMain JSON: '{1}'", www.error, mainJsonUrl);
                    Core.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nMain JSON: '{1}'", www.error, mainJsonUrl));
                    yield break;
                }

                Core.Log("Parsing main.json");
                if (Core.Params.IsDebug)
                {
                    Ngui.gui.LoadScreenPanel.DebugText = "Parsing main.json";
                }

                yield return null;

                byte[] bytes = www.bytes;
                // Hands the parse to ThreadHelper.CreateJob and polls IsDone once per frame.
                // Result is read only after the job reports done, and a null or non-JSONNode
                // result counts as a parse failure.
                ThreadObject thread = ThreadHelper.CreateJob(delegate { return JSON.Parse(bytes); });
                while (!thread.IsDone)
                {
                    yield return null;
                }
                _mainJson = thread.Result as JSONNode;
                if (_mainJson == null)
                {
                    Core.LogWarning("Failed to parse main JSON: '{0}'", mainJsonUrl);
                    Core.Game.ConnectionError("Failed to load resources", string.Format("Failed to parse main JSON: '{0}'", mainJsonUrl));
                    yield break;
                }

                // main.json accounts for the first 0.1 of the load-screen steps.
                Ngui.gui.LoadScreenPanel.IncrementStep(0.1F);
            }
        }
    }
    /// <summary>
    /// Applies main.json settings. Maintenance mode or a declined update ends the coroutine with
    /// _filesAssetUrl still empty, which stops the master coroutine without any further error.
    /// </summary>
    private IEnumerator ParseMainJson()
    {
        if (InAppBilling.instance != null)
        {
            InAppBilling.instance.IsProcessing = false;
        }

        // Both values are cleared first, so an early exit can never leave values from a previous
        // run in place.
        Bundles.RootPath = string.Empty;
        _filesAssetUrl = string.Empty;

        if (_mainJson.ContainsKey("maintenance"))
        {
            JSONNode maintenance = _mainJson["maintenance"];
            bool isMaintenance = maintenance.ContainsKey("enabled") && maintenance["enabled"].AsBool;
            // Maintenance blocks loading only when "enabled" is true and a "time" value is
            // present; the panel receives that time as an int.
            if (isMaintenance && maintenance.ContainsKey("time"))
            {
                int maintenanceTime = maintenance["time"].AsInt;
                PanelManager.ShowMaintenance(maintenanceTime);
                yield break;
            }
        }

        if (_mainJson.ContainsKey("update"))
        {
            JSONNode update = _mainJson["update"];
            if (update.ContainsKey("enabled") && update["enabled"].AsBool
                && update.ContainsKey("url") && update.ContainsKey("required") && update["enabled"].AsBool)
            {
                // Shows the update dialog with the URL and the "required" flag, then waits frame
                // by frame until it closes. Declining continues loading, and any other outcome
                // quits the application.
                PanelManager.ShowUpdate(update["url"], update["required"].AsBool);
                while (UpdateDialog.IsOpened)
                {
                    yield return new WaitForEndOfFrame();
                }

                if (UpdateDialog.IsNotUpdateClicked)
                {
                    yield return null;
                }
                else
                {
                    Application.Quit();
                    yield break;
                }
            }


        }

        yield return null;

        // Backslashes are turned into forward slashes because the CDN root is later joined with
        // file URLs and parsed as a Uri.
        Bundles.RootPath = _mainJson["cdn"].Value.Replace('\\', '/');
        if (string.IsNullOrEmpty(Bundles.RootPath))
        {
            Core.Game.ConnectionError("Empty root CND path", string.Empty);
            yield break;
        }
        yield return null;
        Core.Log("CDN root : {0}", Bundles.RootPath);

        yield return null;

        _filesAssetUrl = _mainJson["files"].Value;
        if (string.IsNullOrEmpty(_filesAssetUrl))
        {
            Core.Game.ConnectionError("Empty asset file path", string.Empty);
            yield break;
        }

        yield return null;

        Core.Log("Asset file path: {0}", _filesAssetUrl);

        yield return null;

        if (_mainJson.ContainsKey("server"))
        {
            // Server address and port from main.json replace the ones in Core.Params only when a
            // "server" section is present.
            Core.Params.Ip = _mainJson["server"]["ip"].Value;
            Core.Params.Port = _mainJson["server"]["port"].AsInt;
        }

        if (_mainJson.ContainsKey("rate"))
        {
            Core.Params.RateUsEnabled = _mainJson["rate"]["enabled"].AsBool;
            // Stores the five rating URLs read from the "stars" object, keyed by the strings "1"
            // to "5".
            RateUsContent.OneStarUrl = _mainJson["rate"]["stars"]["1"].Value;
            RateUsContent.TwoStarUrl = _mainJson["rate"]["stars"]["2"].Value;
            RateUsContent.ThreeStarUrl = _mainJson["rate"]["stars"]["3"].Value;
            RateUsContent.FourStarUrl = _mainJson["rate"]["stars"]["4"].Value;
            RateUsContent.FiveStarUrl = _mainJson["rate"]["stars"]["5"].Value;
        }


        if (_mainJson.ContainsKey("faq"))
        {
            string faq = _mainJson["faq"].Value;
            if (!string.IsNullOrEmpty(faq))
            {
                // An empty "faq" value keeps the FAQ URL already in Core.Params.
                Core.Params.FaqUrl = faq;
            }
        }

        Core.LogWarning("Use faq url: {0}", Core.Params.FaqUrl);

        yield return null;
    }

    #endregion

    #region MD5 file json preloading

    /// <summary>
    /// WWW-cache path: fetches the files list as an asset bundle whose main asset is a TextAsset
    /// holding a JSON array. The array is parsed into _filesJson, and every failure is reported as
    /// a connection error.
    /// </summary>
    private IEnumerator LoadFilesAsset()
    {
        Core.Log("Downloading or loading from cache files.json : {0}", _filesAssetUrl);
        if (Core.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = string.Format("Downloading files.json : {0}", _filesAssetUrl);
        }

        yield return null;

        // Version 1 is passed on every call, so after the first successful fetch this URL is
        // served from Unity's cache instead of being downloaded again.
        using (WWW md5_www = WWW.LoadFromCacheOrDownload(_filesAssetUrl, 1))
        {
            yield return md5_www;
            if (md5_www.error != null)
            {
                Core.LogWarning("WWW download:'{0}'.\nMD5Files JSON: '{1}'", md5_www.error, _filesAssetUrl);
                Core.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nMD5Files JSON: '{1}'", md5_www.error, _filesAssetUrl));
                yield break;
            }

            if (md5_www.assetBundle == null)
            {
                Core.LogWarning("Empty MD5 file bundle: {0}", _filesAssetUrl);
                Core.Game.ConnectionError("Failed to load resources", string.Format("Empty MD5 file bundle: {0}", _filesAssetUrl));
                yield break;
            }

            Core.Log("Parsing files.json");
            if (Core.Params.IsDebug)
            {
                Ngui.gui.LoadScreenPanel.DebugText = "Parsing files.json";
            }

            // parse md5 file
            TextAsset textAssets = md5_www.assetBundle.mainAsset as TextAsset;
            if (!textAssets)
            {
                // Unloads the bundle, including any loaded objects, before bailing out, so that a
                // failed run does not keep it in memory.
                md5_www.assetBundle.Unload(true);
                Core.LogWarning("MD5 file bundle is not text asset: {0}", _filesAssetUrl);
                Core.Game.ConnectionError("Failed to load resources", string.Format("MD5 file bundle is not text asset: {0}", _filesAssetUrl));
                yield break;
            }

            byte[] assetContent = textAssets.bytes;
            ThreadObject thread = ThreadHelper.CreateJob(delegate { return JSON.Parse(assetContent).AsArray; });
            while (!thread.IsDone)
            {
                yield return null;
            }

            // The bundle is unloaded only after the parse job is done, because the job reads the
            // bytes taken from its TextAsset.
            md5_www.assetBundle.Unload(true);
            Ngui.gui.LoadScreenPanel.IncrementStep(0.2F);

            _filesJson = thread.Result as JSONArray;

            // check md5 files list
            if (_filesJson == null || _filesJson.Count == 0)
            {
                _filesJson = null;
                Core.LogWarning("Failed to parse MD5 file or MD5 file is empty:{0}", _filesAssetUrl);
                Core.Game.ConnectionError("Failed to load resources", string.Format("Failed to parse MD5 file or MD5 file is empty:{0}", _filesAssetUrl));
            }
        }
    }

    /// <summary>
    /// WWW-cache path: registers every file in Bundles.Files, queues those not yet in Unity's
    /// cache, and checks free disk space. It then downloads the queued files with limited
    /// concurrency and finally loads the shared buildings bundle. Only after all of that does it
    /// set IsPreloadDone.
    /// </summary>
    private IEnumerator PreloadAssets()
    {
        Bundles.Files = new Dictionary<string, FileDefinition>(_filesJson.Count);

        Core.Log("Composing CDN files download list");
        if (Core.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = "Composing CDN files download list";
        }
        yield return null;

        // This step moves the load screen from 0.2 to 0.6. Example: with 200 files delta is 0.002,
        // so the integer percent rises by one, and the coroutine yields, about every five files.
        float progress = 0.2F;
        int last_progress = 20;
        float delta = 0.4F / _filesJson.Count;
        for (var i = 0; i < _filesJson.Count; i++)
        {
            JSONNode node = _filesJson[i];
            FileDefinition fileDef = new FileDefinition(node);
            // Keys come from the "file" field. Dictionary.Add throws on a duplicate key, so the
            // list must not repeat a file.
            Bundles.Files.Add((string)node["file"], fileDef);
            Uri uri = new Uri(Bundles.RootPath + fileDef.Url);
            // A file is queued only if its absolute URI is not cached at version 1, the same
            // version the download uses.
            if (!Caching.IsVersionCached(uri.AbsoluteUri, 1))
            {
                _filesForLoading.Add(fileDef);
                _totalMemory += fileDef.Size;
            }
            progress += delta;
            int curr_progress = (int)(progress * 100);
            if (curr_progress - last_progress > 0)
            {
                last_progress = curr_progress;
                Ngui.gui.LoadScreenPanel.IncrementStep(progress);
                yield return null;
            }
        }

        Core.Log(string.Format("Total files: {0}. Files for loading: {1}. Total memory for loading: {2}", _filesJson.Count, _filesForLoading.Count, _totalMemory));

        // check files amount
        if (_totalMemory > 0 && _totalMemory > Caching.spaceFree)
        {
            Core.LogWarning("Not enough disk space for loading all content. You have : {0}. You need : {1}.", BytesToMB(Caching.spaceFree), BytesToMB(_totalMemory));
            Core.Game.FreeSpaceError();
            yield break;
        }

        yield return null;

        if (_totalMemory > 0)
        {
            Ngui.gui.LoadScreenPanel.Color = Color.yellow;
            Ngui.gui.LoadScreenPanel.Progress = 0;
            Ngui.gui.LoadScreenPanel.Text = string.Empty;

            for (var i = 0; i < _filesForLoading.Count; i++)
            {
                if (_errorFlag)
                {
                    yield break;
                }

                Ngui.gui.LoadScreenPanel.SetProgress("Updating resources... ", (float)_loadedMemory / _totalMemory);

                // Throttle: waits in half-second steps until fewer than MAX_LOADING_COUNT
                // downloads are in flight. Each finished download frees its slot.
                while (_currLoadingCount >= MAX_LOADING_COUNT)
                {
                    yield return new WaitForSeconds(0.5F);
                }
                FileDefinition file = _filesForLoading[i];
                Core.LogVerbose("Downloading {0}", file.Url);
                if (Core.Params.IsDebugVerbose)
                {
                    Ngui.gui.LoadScreenPanel.DebugText = string.Format("Downloading {0}", file.Url);
                }
                LoadFile(Bundles.RootPath + file.Url, file.Size);
                yield return null;
            }

            // Launching stops at the end of the list, but downloads may still be running. This
            // waits until every one has succeeded, or stops when a download gives up and sets
            // _errorFlag.
            while (_loadedCount < _filesForLoading.Count)
            {
                if (_errorFlag)
                {
                    yield break;
                }
                yield return null;
            }
        }

        yield return null;

        Core.Log("Finish preloading");
        if (Core.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = "Finish preloading";
        }
        Ngui.gui.LoadScreenPanel.Color = Color.white;
        Ngui.gui.LoadScreenPanel.IncrementStep(0.6F);
        yield return null;


        // The shared data bundle is looked up through Bundles.Files by its fixed key, then fetched
        // from cache or CDN.
        string bundleUrl = Bundles.RootPath + Bundles.Files[SHARED_DATA_URL].Url;

        Core.Log("Downloading or loading from cache skinned-atlas : {0}", bundleUrl);
        using (WWW www_f = WWW.LoadFromCacheOrDownload(bundleUrl, 1))
        {
            yield return www_f;

            if (string.IsNullOrEmpty(www_f.error) && www_f.assetBundle != null)
            {
                Core.Log("Done loading");
                var bundle = www_f.assetBundle;
                // Loads every object in the shared bundle and hands them to the city view for
                // building use.
                CityView_v2.Instance.buildingsPreloadedObjects = bundle.LoadAll();
            }
            else
            {
                Debug.LogError("Error loading" + www_f.error + " : " + (www_f.assetBundle == null));
                Core.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nUrl: '{1}'", www_f.error, bundleUrl));
                yield break;
            }
        }
        yield return null;
        // Set only after the shared data bundle has loaded.
        Bundles.IsPreloadDone = true;
        yield return null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Takes a concurrency slot before starting the download, so the throttle loop in the caller
    /// counts it in the same frame.
    /// </summary>
    private void LoadFile(string url, int size)
    {
        _currLoadingCount++;
        StartCoroutine(LoadFileCoroutine(url, size, 1));
    }

    /// <summary>
    /// Downloads one bundle into Unity's cache. On error it starts a new attempt; the third failed
    /// attempt sets _errorFlag and raises a connection error.
    /// </summary>
    private IEnumerator LoadFileCoroutine(string url, int size, int attempt)
    {
        Uri uri = new Uri(url);
        Core.LogVerbose("Downloading {0}. Step: {1}, uri={2}", url, attempt, uri.AbsoluteUri);

        using (WWW www = WWW.LoadFromCacheOrDownload(uri.AbsoluteUri, 1))
        {
            yield return www;
            if (www.error != null)
            {
                Core.LogWarning("WWW download:'{0}'.\nfile path: '{1}'. Attempt: {2}", www.error, url, attempt);
                // A retry leaves _currLoadingCount unchanged, so the slot stays held across
                // attempts and is released only by the attempt that succeeds.
                if (attempt < 3)
                {
                    StartCoroutine(LoadFileCoroutine(url, size, attempt + 1));
                }
                else
                {
                    _errorFlag = true;
                    Core.LogWarning("Failed to download file: '{0}'. Verify your Internet connection.", url);
                    Core.Game.ConnectionError("Failed to load resources", string.Format("file: '{0}'", url));
                }
                yield break;
            }

            // Success releases the slot, counts the file and adds its full size to the progress.
            _currLoadingCount--;
            _loadedCount++;
            _loadedMemory += size;
            Ngui.gui.LoadScreenPanel.SetProgress("Updating resources... ", (float)_loadedMemory / _totalMemory);
        }
    }

    private string BytesToMB(long bytes)
    {
        // Example: 5,242,880 bytes gives "5.00".
        return (bytes / 1024F / 1024F).ToString("0.00");
    }

    #endregion

    #region Custom Caching

    /// <summary>
    /// Custom-caching counterpart of LoadFilesAsset: gets the files-list bundle from BundleCache
    /// and waits until IsCreated. Free-space errors are reported separately from other failures,
    /// and the TextAsset is parsed into _filesJson.
    /// </summary>
    private IEnumerator LoadFilesAsset_v2()
    {
        Core.Log("Loading files asset");
        {
            Bundle bundle = BundleCache.Instance.Get(_filesAssetUrl);
            bundle.Load(null, false);
            while (!bundle.IsCreated)
            {
                yield return null;
            }

            if (bundle.IsError)
            {
                if (bundle.IsFreeSpaceError)
                {
                    Core.Game.FreeSpaceError();
                    yield break;
                }

                Core.LogWarning("WWW download:'{0}'.\nMD5Files JSON: '{1}'", bundle.Error, _filesAssetUrl);
                Core.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nMD5Files JSON: '{1}'", bundle.Error, _filesAssetUrl));
                yield break;
            }
            if (bundle.Asset == null)
            {
                Core.LogWarning("Empty MD5 file bundle: {0}", _filesAssetUrl);
                Core.Game.ConnectionError("Failed to load resources", string.Format("Empty MD5 file bundle: {0}", _filesAssetUrl));
                yield break;
            }
            
            yield return null;

            Core.Log("Parsing files.json");
            if (Core.Params.IsDebug)
            {
                Ngui.gui.LoadScreenPanel.DebugText = "Parsing files.json";
            }

            yield return null;

            TextAsset textAsset = bundle.Asset.mainAsset as TextAsset;
            if (!textAsset)
            {
                
                bundle.Unload();
                Core.LogWarning("MD5 file bundle is not text asset: {0}", _filesAssetUrl);
                Core.Game.ConnectionError("Failed to load resources", string.Format("MD5 file bundle is not text asset: {0}", _filesAssetUrl));
                yield break;
            }

            byte[] assetContent = textAsset.bytes;
            ThreadObject thread = ThreadHelper.CreateJob(delegate { return JSON.Parse(assetContent).AsArray; });
            while (!thread.IsDone)
            {
                yield return null;
            }

            // The bundle is unloaded only after the parse job is done, because the job reads the
            // bytes taken from its TextAsset.
            bundle.Unload();

            yield return null;

            Ngui.gui.LoadScreenPanel.IncrementStep(0.2F);

            _filesJson = thread.Result as JSONArray;

            // check md5 files list
            if (_filesJson == null || _filesJson.Count == 0)
            {
                _filesJson = null;
                Core.LogWarning("Failed to parse MD5 file or MD5 file is empty:{0}", _filesAssetUrl);
                Core.Game.ConnectionError("Failed to load resources", string.Format("Failed to parse MD5 file or MD5 file is empty:{0}", _filesAssetUrl));
            }
        }
    }

    /// <summary>
    /// Removes cached bundles whose key is not the "url" of any file in the new list, except keys
    /// ending in "files.unity3d". The cache dictionary is only read during the loop, and removal
    /// happens afterwards.
    /// </summary>
    private IEnumerator RemoveUnusedAssets()
    {
        Dictionary<string, bool> dict = new Dictionary<string, bool>();
        for (int i = 0; i < _filesJson.Count; i++)
        {
            // A dictionary is used as a set so that each membership check below is a key lookup.
            dict[_filesJson[i]["url"].Value] = true;
        }

        yield return null;

        List<Bundle> bundlesToRemove = new List<Bundle>();

        IDictionary<string, Bundle> bundles = BundleCache.Instance.Bundles;
        int counter = 0;
        foreach (var bundlePair in bundles)
        {
            counter++;
            // Yields once every 100 cache entries, so that a large cache is scanned over several
            // frames.
            if (counter % 100 == 0)
            {
                yield return null;
            }

            if (dict.ContainsKey(bundlePair.Key))
            {
                continue;
            }
            
            if (bundlePair.Key.EndsWith("files.unity3d"))
            {
                continue;
            }

            bundlesToRemove.Add(bundlePair.Value);

        }

        yield return null;

        Core.Log("RemoveUnusedAssets: {0}", bundlesToRemove.Count);

        for (int i = 0; i < bundlesToRemove.Count; i++)
        {
            Bundle bundle = bundlesToRemove[i];
            Core.Log("Remove asset: {0}", bundle);
            BundleCache.Instance.Remove(bundle);

            yield return null;
        }

        // Example: removing 12 bundles reaches the threshold of 10, so the whole Unity cache is
        // wiped and the coroutine waits one second. Removing 9 ends the coroutine here.
        if (bundlesToRemove.Count < MAX_LOADING_COUNT)
        {
            yield break;
        }

        Core.LogWarning("Clear cache!");
        Caching.CleanCache();
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Custom-caching download sequence: build Bundles.Files, pick the files to fetch, download
    /// them if any bytes are needed, then load the shared data bundle. _errorFlag is checked after
    /// each stage, and BundleCache.Flush runs after the download stage on both error and success.
    /// </summary>
    private IEnumerator PreloadAssets_v2()
    {
        Coroutine coroutine = StartCoroutine(PreloadAssets_v2_PrepareList());
        yield return coroutine;

        if (_errorFlag)
        {
            Core.Game.ConnectionError("Failed to load resources", "PreloadAssets_v2_PrepareList");
            yield break;
        }

        // check preparing
        if (Bundles.Files == null || Bundles.Files.Count==0)
        {
            Core.Game.ConnectionError("Failed to load resources", "PreloadAssets_v2(1)");
            yield break;
        }

        if (_filesJson == null || string.IsNullOrEmpty(Bundles.RootPath))
        {
            Core.Game.ConnectionError("Failed to load resources", "PreloadAssets_v2(2)");
            yield break;
        }

        
        coroutine = StartCoroutine(PreloadAssets_v2_PrepareLoading());
        yield return coroutine;
        if (_errorFlag)
        {
            Core.Game.ConnectionError("Failed to load resources", "PreloadAssets_v2_PrepareLoading");
            yield break;
        }

        // When _totalMemory is zero nothing is missing, so the download stage is skipped and the
        // sequence goes straight to the shared data.
        if (_totalMemory > 0)
        {
            coroutine = StartCoroutine(PreloadAssets_v2_Loading());
            yield return coroutine;
        }

        if (_errorFlag)
        {
            BundleCache.Instance.Flush();
            yield break;
        }
        
        coroutine = StartCoroutine(PreloadAssets_v2_LoadSharedData());
        yield return coroutine;

        BundleCache.Instance.Flush();

        if (_errorFlag)
        {
            Core.Game.ConnectionError("Failed to load resources", "PreloadAssets_v2_LoadSharedData");
        }

    }

    /// <summary>
    /// Fills Bundles.Files from _filesJson inside a ThreadHelper job, polling every frame until it
    /// is done. A null list sets _errorFlag, and the caller then reports the error.
    /// </summary>
    private IEnumerator PreloadAssets_v2_PrepareList()
    {
        _errorFlag = false;

        if (_filesJson == null)
        {
            Core.LogError("_filesJson is null");
            _errorFlag = true;
            yield break;
        }

        Bundles.Files = new Dictionary<string, FileDefinition>(_filesJson.Count);

        Core.Log("Composing CDN files download list");
        if (Core.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = "Composing CDN files download list";
        }

        yield return null;

        ThreadObject thread = ThreadHelper.CreateJob(delegate
        {
            for (int i = 0; i < _filesJson.Count; i++)
            {
                JSONNode node = _filesJson[i];
                FileDefinition fileDef = new FileDefinition(node);
                Bundles.Files.Add((string)node["file"], fileDef);
            }
        });

        while (!thread.IsDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Queues each file that is required and is neither in BundleCache nor present as a TextAsset
    /// in Resources. Entries with a null definition or empty Url are logged and skipped.
    /// </summary>
    private IEnumerator PreloadAssets_v2_PrepareLoading()
    {
        _errorFlag = false;

        yield return null;

        float progress = 0.2F;
        int lastProgress = 20;
        float delta = 0.4F / _filesJson.Count;

        foreach (var pair in Bundles.Files)
        {
            FileDefinition fileDef = pair.Value;
            if (fileDef == null || string.IsNullOrEmpty(fileDef.Url))
            {
                Core.LogWarning("Problem with fileDef. It is null: {0}", fileDef == null);
                continue;
            }

            // The lookup path is the file URL with ".unity3d" removed. A bundle found this way in
            // the build's Resources is never downloaded.
            TextAsset internalInstance = Resources.Load(fileDef.Url.Replace(".unity3d", string.Empty)) as TextAsset;
            bool isInternal = internalInstance != null;
            bool isCached = BundleCache.Instance.IsCached(fileDef.Url);
            if (!isCached && !isInternal && fileDef.Required)
            {
                _filesForLoading.Add(fileDef);
                _totalMemory += fileDef.Size;
            }

            progress += delta;
            int curProgress = (int)(progress * 100);
            // The load screen is updated only when progress has risen by more than two whole
            // percent. Example: with 200 files, each adding 0.2 percent, that is about every
            // fifteen files.
            if (curProgress - lastProgress <= 2)
            {
                continue;
            }

            lastProgress = curProgress;
            if (Ngui.gui != null && Ngui.gui.LoadScreenPanel != null)
            {
                Ngui.gui.LoadScreenPanel.IncrementStep(progress);
            }

            yield return null;
        }

        Core.Log(string.Format("Total files: {0}. Files for loading: {1}. Total memory for loading: {2}", _filesJson.Count, _filesForLoading.Count, _totalMemory));
    }

    /// <summary>
    /// Downloads the queued files with at most MAX_LOADING_COUNT in flight. It polls every 0.2
    /// seconds to refresh the progress bar and check _errorFlag, then logs the total time and the
    /// fastest and slowest single downloads.
    /// </summary>
    private IEnumerator PreloadAssets_v2_Loading()
    {
        yield return null;

        DateTime startTime = DateTime.Now;
        _minTime = float.MaxValue;
        _maxTime = float.MinValue;

        Ngui.gui.LoadScreenPanel.Color = Color.yellow;
        Ngui.gui.LoadScreenPanel.Progress = 0;
        Ngui.gui.LoadScreenPanel.Text = string.Empty;

        for (int i = 0; i < _filesForLoading.Count; i++)
        {
            if (_errorFlag)
            {
                yield break;
            }

            Ngui.gui.LoadScreenPanel.SetProgress("Updating resources... ", (float)_loadedMemory / _totalMemory);

            while (_currLoadingCount >= MAX_LOADING_COUNT)
            {
                yield return new WaitForSeconds(0.2F);

                if (_errorFlag)
                {
                    yield break;
                }
                Ngui.gui.LoadScreenPanel.SetProgress("Updating resources... ", (float)_loadedMemory / _totalMemory);
            }

            FileDefinition file = _filesForLoading[i];

            

            if (Core.Params.IsDebugVerbose)
            {
                Core.LogVerbose("Downloading {0}", file.Url);
                Ngui.gui.LoadScreenPanel.DebugText = string.Format("Downloading {0}", file.Url);
            }
            // The slot is taken here, directly, before the download coroutine starts; the download
            // releases it on success.
            _currLoadingCount++;
            StartCoroutine(LoadFileCoroutine_v2(file.Url, file.Size, 1));
            yield return null;
        }

        while (_loadedCount < _filesForLoading.Count)
        {
            Ngui.gui.LoadScreenPanel.SetProgress("Updating resources... ", (float)_loadedMemory / _totalMemory);
            yield return new WaitForSeconds(0.2F);
            if (_errorFlag)
            {
                yield break;
            }
        }

        Core.Log("Preloading done in {0} seconds. Min time {1:#.##}s. Max time {2:#.##}s", (DateTime.Now - startTime).TotalSeconds.ToString(), _minTime.ToString(), _maxTime.ToString());
    }

    /// <summary>
    /// Loads the shared data bundle through BundleCache and gives all its objects to the city view.
    /// A missing key sets _errorFlag; load errors or an empty asset raise a connection error and
    /// leave IsPreloadDone false.
    /// </summary>
    private IEnumerator PreloadAssets_v2_LoadSharedData()
    {
        yield return null;

        _errorFlag = false;

        if (!Bundles.Files.ContainsKey(SHARED_DATA_URL))
        {
            Core.LogError("Can't file shared data item in Bundles list");
            _errorFlag = true;
            yield break;
        }

        FileDefinition fileDef = Bundles.Files[SHARED_DATA_URL];
        Bundle bundle = BundleCache.Instance.Get(fileDef.Url);

        Core.Log("Downloading or loading from cache skinned-atlas : {0}", bundle.Url);
        {
            bundle.Load(null, false);

            while (!bundle.IsCreated)
            {
                yield return null;
            }

            Core.Log("Downloading or loading from cache skinned-atlas : {0} finished", bundle.Url);

            if (bundle.IsError)
            {
                Core.LogWarning("Failed download:'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url);
                Core.Game.ConnectionError("Failed to load resources", string.Format("'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url));
                yield break;
            }

            if (bundle.Asset == null)
            {
                Core.LogWarning("Empty asset:'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url);
                Core.Game.ConnectionError("Failed to load resources", string.Format("Empty asset:'{0}'.\nUrl: '{1}'", bundle.Error, bundle.Url));
                yield break;
            }

            CityView_v2.Instance.buildingsPreloadedObjects = bundle.Asset.LoadAll();
        }

        yield return null;

        if (Core.Params.IsDebug)
        {
            Ngui.gui.LoadScreenPanel.DebugText = "Finish preloading";
        }

        Ngui.gui.LoadScreenPanel.Color = Color.white;
        Ngui.gui.LoadScreenPanel.IncrementStep(0.6F);

        yield return null;

        // Unity defers object destruction until the end of the frame, so the next line still runs
        // in this same step.
        Destroy(gameObject);

        Bundles.IsPreloadDone = true;
    }

    /// <summary>
    /// Loads one bundle through BundleCache, counting its partial progress into _loadedMemory while
    /// it loads. On error it retries up to a third attempt, and the bundle is unloaded whatever the
    /// outcome.
    /// </summary>
    private IEnumerator LoadFileCoroutine_v2(string url, int size, int attempt)
    {
        yield return null;

        DateTime startTime = DateTime.Now;

        Bundle bundle = BundleCache.Instance.Get(url);

        bundle.Load(null, true);

        int loadingProgress = 0;
        while (!bundle.IsLoaded)
        {
            // Replaces last frame's partial amount with the current one. Example: for 1000 bytes
            // at progress 0.3, then 0.5, the total gains 300 and then a net 200 more.
            _loadedMemory -= loadingProgress;
            loadingProgress = (int)(bundle.LoadingProgress * size);
            _loadedMemory += loadingProgress;
            yield return null;
        }

        // The partial amount is removed once loading stops, so that success can add the full size
        // and a failed attempt leaves no trace before retrying.
        _loadedMemory -= loadingProgress;

        double downloadSeconds = (DateTime.Now - startTime).TotalSeconds;
        if (downloadSeconds < _minTime)
        {
            _minTime = downloadSeconds;
        }

        if (downloadSeconds > _maxTime)
        {
            _maxTime = downloadSeconds;
        }

        Core.LogVerbose("Download time {0:#.##}s for '{1}'\nMin time {2:#.##}s. Max time {3:#.##}s", downloadSeconds, url, _minTime, _maxTime);

        if (bundle.IsError)
        {
            if (bundle.IsFreeSpaceError)
            {
                _errorFlag = true;
                Core.Game.FreeSpaceError();
            }

            Core.LogWarning("WWW download:'{0}'.\nfile path: '{1}'. Attempt: {2}", bundle.Error, url, attempt);
            // As in the WWW path, retries keep the concurrency slot, and only a successful attempt
            // releases it and counts the file.
            if (attempt < 3)
            {
                StartCoroutine(LoadFileCoroutine_v2(url, size, attempt + 1));
            }
            else
            {
                _errorFlag = true;
                Core.LogWarning("Failed to download file: '{0}'. Verify your Internet connection.", url);
                Core.Game.ConnectionError("Failed to load resources", string.Format("file: '{0}'", url));
            }
        }
        else
        {
            _currLoadingCount--;
            _loadedCount++;
            _loadedMemory += size;
        }

        bundle.Unload();
    }

    #endregion
}
