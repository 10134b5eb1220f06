/*
 * Keeps a bottom-to-top list of UI panels and dialogs drawn over the scene. OpenPanel appends a
 * new panel, creates it and, after a frame or time delay, shows it and cleans the panels it
 * covers. Back and Close remove a panel, create again any exposed panels that were cleaned, and
 * clean the removed one a few frames later. A DynamicDialog counts as an overlay: the panels under
 * a dialog, down to and including the first non-dialog, stay shown, so most checks walk the list
 * from the top until they meet a non-dialog. The static helpers all go through the singleton
 * Instance, and most of them fill a PanelData with keyed values for one panel type. The last group
 * fills a Scroll with mail report blocks chosen by mail and battle type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Awake, Update and LateUpdate run in the editor as well, so the scale and
/// font requests are applied outside play mode too.
/// </summary>
[ExecuteInEditMode]
public class PanelManager : MonoBehaviour
{
    /// <summary>
    /// UpdateScale writes the uniform Scale to this object's transform, so it must be assigned
    /// before the first screen-width change is seen.
    /// </summary>
    public GameObject BaseNguiObject;
    public GameObject UpPanel;
    public GameObject BottomPanel;

    /// <summary>
    /// Design width in UI units. Scale is Screen.width divided by this, so a 1536-pixel-wide screen
    /// gives 2.0. PanelRect and FullRect always use this width.
    /// </summary>
    public const int BaseWidth = 768;

    /// <summary>
    /// Height of the top bar in UI units, used by PanelRect to offset and shorten the panel area.
    /// The inspector limits it to 0..200.
    /// </summary>
    [Range(0, 200)]
    public int UpPanelHeight = 54;

    [Range(0, 200)]
    public int LargeUpPanelHeight = 145;

    [Range(0, 200)]
    public int OutdoorUpPanelHeight = 135;

    [Range(0, 200)]
    public int OutdoorFullscreenUpPanelHeight = 84;

    [Range(0, 200)]
    public int BottomPanelHeight = 118;

    /// <summary>
    /// Awake asks each font in this array to put characters 1 to 255 into its texture. A null array
    /// skips that step.
    /// </summary>
    public Font[] RebuildFonts;

    /// <summary>
    /// Assigned in the constructor, so the most recently constructed manager wins. Every static
    /// helper dereferences it, so calling one before any manager exists throws a
    /// NullReferenceException.
    /// </summary>
    public static PanelManager Instance { get; private set; }
    /// <summary>
    /// Set in Awake from the object tagged "PanelsRoot". It stays null when no such object exists.
    /// </summary>
    public Transform PanelsRoot { get; private set; }
    /// <summary>
    /// Starts at 1 in the constructor and changes only in UpdateScale, when the screen width
    /// differs from the last width seen.
    /// </summary>
    public float Scale { get; private set; }

    public Rect PanelRect
    {
        get
        {
            // Converts the screen height to UI units after removing the scaled top bar. With a
            // height of 1024, Scale 2 and UpPanelHeight 54, this gives (1024 - 108) / 2 = 458, and
            // the rect starts at y = -54.
            float height = Screen.height - (UpPanelHeight*Scale);
            height /= Scale;
            return new Rect(0f, -UpPanelHeight, BaseWidth, height);
        }
    }

    public Rect FullRect
    {
        get
        {
            // The whole screen in UI units, with the height truncated to an int. A height of 1024
            // at Scale 2 gives 512.
            return new Rect(0f, 0f, BaseWidth, (int)(Screen.height/Scale));
        }
    }

    /// <summary>
    /// Data of the second panel from the top, or null when fewer than two panels are listed. That
    /// entry may already have been cleaned by OpenPanelCallback.
    /// </summary>
    public PanelData PreviousData
    {
        get
        {
            if (_panels.Count < 2)
                return null;

            // This reads the entry just below the active panel, which is the last element.
            var panels = _panels.ToArray();
            return panels[panels.Length - 2].Data;
        }
    }

    /// <summary>
    ///     Returns last opened panel (attempt to return (Back) to it)
    /// </summary>
    public DynamicPanel ActivePanel
    {
        get
        {
            // The list runs bottom to top, so the active panel is the last element. Returns null
            // when the list is empty.
            if (_panels.Count < 1)
                return null;

            return _panels[_panels.Count - 1];
        }
    }

    /// <summary>
    /// Counted separately from _panels. OpenPanel raises it and gives the new value to the panel as
    /// OrderIndex. Back and Close lower it at once, while the list entry may be removed only a few
    /// frames later in CleanPanel, so the two counts can differ for a while.
    /// </summary>
    public int PanelCount { get; private set; }

    public bool IsAnyPanelVisible
    {
        // True whenever the list is not empty, including panels that are still being created or
        // are waiting to be cleaned.
        get { return !(_panels.Count == 0); }
    }

    public bool IsSceneVisible
    {
        get
        {
            // Walks down from the top. An uncreated panel makes the scene count as visible,
            // dialogs are skipped, and the first created non-dialog hides it. For [A created,
            // Dialog], the dialog is skipped and A gives false. An empty list, or one with only
            // dialogs, gives true.
            for (int i = _panels.Count - 1; i >= 0; i--)
            {
                var panel = _panels[i];

                if (!panel.IsCreated)
                    return true;

                if (panel is DynamicDialog)
                    continue;

                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Set by OpenPanel and cleared in OpenPanelCallback. While it is true, further OpenPanel calls
    /// return at once. The setter is public so that ShowError can clear it and force its dialog
    /// open.
    /// </summary>
    public bool IsPanelOpening { get; set; }

    /// <summary>
    /// Number of frames Helper.WaitFrame waits before a newly opened panel is revealed and before a
    /// removed panel is cleaned. The hide delay is also used for revealing panels that are created
    /// again.
    /// </summary>
    public static int DefaultControlShowFrameDelay = 2;
    public static int DefaultControlHideFrameDelay = 2;

    /// <summary>
    /// Ordered bottom to top: index 0 is the lowest panel and the last element is the active one.
    /// </summary>
    readonly List<DynamicPanel> _panels = new List<DynamicPanel>();

    /// <summary>
    /// Last screen width handled by UpdateScale. It starts at 0, so the first Update on a
    /// nonzero-width screen always computes Scale.
    /// </summary>
    int _width;

    /// <summary>
    /// Holds the characters 1 to 255, built once in Awake for the font requests.
    /// </summary>
    string _requestString;

    #region Events

    /// <summary>
    /// FrameUpdate is raised at most once per frame, after the scale refresh. FrameLateUpdate
    /// follows the same once-per-frame rule from LateUpdate.
    /// </summary>
    public event EmptyHandler FrameUpdate;
    public event EmptyHandler FrameLateUpdate;

    /// <summary>
    /// Raised by CloseAllInternal once the list is empty.
    /// </summary>
    public event EmptyHandler PanelAllClosed;
    /// <summary>
    /// PanelOpened fires when a panel is made visible, after an open or after it is created again
    /// by Back or Close.
    /// </summary>
    public event ParameterHandler<DynamicControl> PanelOpened;
    /// <summary>
    /// PanelClosed fires from CleanPanel. It also fires for each covered panel that
    /// OpenPanelCallback cleans while that panel stays in the list.
    /// </summary>
    public event ParameterHandler<DynamicControl> PanelClosed;
    /// <summary>
    /// Only relayed from OutdoorFullscreen. The manager keeps no state for it.
    /// </summary>
    public event ParameterHandler<bool> OutdoorFullscreenChanged;
    /// <summary>
    /// Raised before a panel change with whether the scene is expected to be visible afterwards.
    /// </summary>
    public event ParameterHandler<bool> PanelWillChange;

    /// <summary>
    /// Frame numbers of the last handled Update and LateUpdate, used to drop repeated calls within
    /// the same frame.
    /// </summary>
    private int _frameUpdateCount;
    private int _frameLateUpdateCount;

    #endregion

    public PanelManager()
    {
        // Setting Instance here, rather than in Awake, makes it available as soon as the component
        // is constructed.
        Scale = 1f;
        Instance = this;
    }

    public DynamicPanel GetPanelByType(Type panelType)
    {
        var count = _panels.Count;
        for (var i = 0; i < count; i++)
        {
            // Compares exact runtime types, so a subclass of panelType does not match. Because the
            // scan runs from the bottom, the lowest matching panel is returned.
            if (_panels[i].GetType() != panelType)
                continue;
            return _panels[i];
        }
        return null;
    }

    public DynamicPanel GetPrevPanel()
    {
        // Same entry as PreviousData, but returns the panel itself. Returns null with fewer than
        // two panels.
        return _panels.Count > 1 ? _panels[_panels.Count - 2] : null;
    }

    public int GetPanelsCount()
    {
        // Number of listed panels. This can be higher than PanelCount while removed panels wait
        // for their delayed clean.
        return _panels.Count;
    }

    /// <summary>
    ///     Creates UI control by its type and animates its appearance.
    /// </summary>
    /// <param name="panelType">Type of creating panel</param>
    /// <param name="data">Set of data will be injected to visual control's code</param>
    public void OpenPanel(Type panelType, PanelData data = null, float openDelay = -1)
    {
        Core.LogVerbose("PanelManager.OpenPanel: type={0}, isOpening={1}", panelType, IsPanelOpening);

        // Preventing of panel spamming (ex: double-clicking on "Open next panel" buttons)
        if (IsPanelOpening)
            return;

        // Any on-screen keyboard is closed before the new panel takes over input.
        KeyboardWrapper.Instance.Hide();

        // A type that is not a DynamicPanel yields null through the as cast. That case is logged
        // and returns before the flag, the count or the list are touched.
        var panel = Activator.CreateInstance(panelType) as DynamicPanel;

        if (panel == null)
        {
            Core.LogError("Failed to create panel instance: {0}", panelType);
            return;
        }

        // Set only after a panel instance exists, so a failed creation does not block later opens.
        IsPanelOpening = true;

        PanelCount++;
        _panels.Add(panel);
        // OrderIndex gets the raised count. After one Back from three panels, the next panel
        // opened gets 3 again.
        panel.OrderIndex = PanelCount;

        // For a non-dialog the argument is always false. For a dialog it is IsSceneVisible,
        // computed with the new panel already at the top of the list.
        FirePanelWillChange(panel is DynamicDialog && IsSceneVisible);

        // Set for the duration of the open. OpenPanelCallback clears it only on its non-dialog
        // path.
        UIPanel.CacheFind = true;

        // Create always receives a PanelData, even when the caller passes none.
        if (data == null)
            data = new PanelData();
        panel.Create(data);

        // The default of -1 waits DefaultControlShowFrameDelay frames. Any openDelay of zero or
        // more is passed to Helper.Wait instead. Either way, OpenPanelCallback finishes the open
        // later.
        if (openDelay < 0)
        {
            Helper.WaitFrame(DefaultControlShowFrameDelay, () => OpenPanelCallback(panel));
        }
        else
        {
            Helper.Wait(openDelay, () => OpenPanelCallback(panel));
        }
    }

    public void OutdoorFullscreen(bool isFullscreen)
    {
        // Relays the flag to subscribers, if there are any.
        if (OutdoorFullscreenChanged != null)
            OutdoorFullscreenChanged(isFullscreen);
    }

    void Awake()
    {
        // Looks up the root by tag once. A missing tag leaves PanelsRoot null without an error.
        var panelsRootObj = GameObject.FindGameObjectWithTag("PanelsRoot");
        if (panelsRootObj)
        {
            PanelsRoot = panelsRootObj.transform;
        }

        if (RebuildFonts != null)
        {
            var sb = new StringBuilder();
            // Starts at 1, so character 0 is left out, and builds 255 characters for the font
            // requests.
            for (var i = 1; i < 256; i++)
            {
                sb.Append((char) i);
            }

            _requestString = sb.ToString();

            foreach (var font in RebuildFonts)
            {
                font.RequestCharactersInTexture(_requestString);
            }
        }
    }

    void Update()
    {
        // Drops a second Update within the same frame, so the scale refresh and FrameUpdate happen
        // once per frame.
        if (Time.frameCount == _frameUpdateCount) return;
        _frameUpdateCount = Time.frameCount;

        // The scale is refreshed before FrameUpdate, so handlers see the current Scale.
        UpdateScale();

        if (FrameUpdate != null)
            FrameUpdate();
    }

    void LateUpdate()
    {
        // Same once-per-frame guard as Update, with its own counter.
        if (Time.frameCount == _frameLateUpdateCount) return;
        _frameLateUpdateCount = Time.frameCount;

        if (FrameLateUpdate != null)
            FrameLateUpdate();
    }

    void UpdateScale()
    {
        // Returns early unless the width changed, so the scale is recomputed only after a resize
        // or orientation change.
        if (_width == Screen.width)
            return;

        _width = Screen.width;

        // A width of exactly 640 gets a fixed scale rather than the ratio 640 / 768 = 0.8333.
        if (Screen.width == 640)
        {
            Scale = 0.835f;
        }
        else
        {
            // Any other width uses the plain ratio. For example, 1080 pixels gives 1080 / 768 =
            // 1.40625.
            Scale = Screen.width / (float)BaseWidth;
        }

        // Applies the same factor on all three axes to the UI root, so the whole UI is scaled
        // uniformly.
        BaseNguiObject.transform.localScale = new Vector3(Scale, Scale, Scale);
    }

    void CloseAllInternal()
    {
        Core.LogVerbose("PanelManager.CloseAll");
        // Each pass calls BackInternal with createPanel false. That path cleans the top panel at
        // once, removing it from the list, so the loop shrinks the list by one panel per pass.
        while (_panels.Count > 0)
        {
            BackInternal(false);
        }

        // Fired after the loop, when no panels remain.
        if (PanelAllClosed != null)
            PanelAllClosed();
    }

    #region Back

    /// <summary>
    ///     Back to previous panel with destroying current.
    /// </summary>
    void BackInternal(bool createPanel = true)
    {
        // Removes the top panel. Unless createPanel is false or the panel is a dialog, it also
        // creates again the exposed panels that OpenPanelCallback had cleaned. The removed panel
        // is cleaned after a delay.
        Core.LogVerbose("PanelManager.Back");

        // An empty list is left as it is.
        if (_panels.Count == 0)
            return;

        var currentPanel = _panels[_panels.Count - 1];

        // A panel whose own Back returns true handles the step itself. The list and PanelCount are
        // then left unchanged.
        if (currentPanel.Back())
            return;

        // IsCleaning makes pending reveal callbacks skip this panel. The count is lowered now,
        // even though the list entry may go later.
        currentPanel.IsCleaning = true;
        DecreasePanelCount();

        bool isDialog = currentPanel is DynamicDialog;

        // A dialog leaves a live panel below it, and CloseAll needs nothing revealed, so both
        // cases clean at once. CloseAll always reports the scene as visible.
        if (isDialog || !createPanel)
        {
            FirePanelWillChange(!createPanel || IsSceneWillVisibleAfterBack());
            CleanPanel(currentPanel);
            return;
        }

        var panelsToCreate = new List<DynamicPanel>();
        // Walks below the top panel and collects uncreated panels, up to and including the first
        // non-dialog. For [A uncreated, D dialog uncreated, B top], it collects D and then A.
        for (int i = _panels.Count - 2; i >= 0; i--)
        {
            var panel = _panels[i];
            var isPanelIsDialog = panel is DynamicDialog;

            if (!panel.IsCreated)
                panelsToCreate.Add(panel);
            if (!isPanelIsDialog)
                break;
        }

        // Activates the panels that become visible and deactivates the rest, skipping the top
        // panel that is leaving.
        TogglePanels(false);

        // Nothing below needs creating, so the scene is reported visible and the top panel stays
        // in the list until its delayed clean removes it.
        if (panelsToCreate.Count == 0)
        {
            FirePanelWillChange(true);
            Helper.WaitFrame(DefaultControlHideFrameDelay, () => CleanPanel(currentPanel));
            return;
        }

        FirePanelWillChange(IsSceneWillVisibleAfterBack());

        // Removed before the re-creation, so the exposed panel is at the top when its callback
        // runs. The later CleanPanel removal then finds nothing to remove.
        _panels.Remove(currentPanel);
        foreach (var pnl in panelsToCreate)
        {
            // The loop variable is copied, so each lambda captures its own panel.
            var panel = pnl;
            panel.Create(null);
            Helper.WaitFrame(DefaultControlHideFrameDelay, () => BackInternalPanelCallback(panel));
        }

        // Three frames puts the clean after the reveal callbacks, which use the default hide delay
        // of 2.
        Helper.WaitFrame(3, () => CleanPanel(currentPanel));
    }

    void TogglePanels(bool isOpening, bool isBack = true)
    {
        // Stays true until the first non-dialog is met. Until then, panels are activated; after
        // it, all lower panels are deactivated.
        var first = true;

        // During a Back the leaving top panel is still in the list, so the loop starts one index
        // lower and leaves that panel untouched. Close passes isBack false because it removes the
        // panel first.
        var lastPanelIndex = _panels.Count - 1;
        if (!isOpening && isBack)
            lastPanelIndex--;


        for (var i = lastPanelIndex; i >= 0; i--)
        {
            var panel = _panels[i];
            if (first)
            {
                bool isDialog = panel is DynamicDialog;
                if (panel.Instance != null)
                {
                    panel.Instance.SetActive(true);
                    // A revealed non-dialog gets Update, except the panel just opened at the top,
                    // which was only created. Opening D over [A, B]: D is activated, B is
                    // activated and updated, and A is deactivated.
                    if (!isDialog && (i != lastPanelIndex || !isOpening))
                        panel.Update();
                }
                if (!isDialog)
                    first = false;
                continue;
            }

            if (panel.Instance != null)
                panel.Instance.SetActive(false);
        }
    }

    /// <summary>
    /// Removes an arbitrary panel, which need not be the top one.
    /// </summary>
    void CloseInternal(DynamicPanel panel)
    {
        Core.LogVerbose("PanelManager.CloseInternal: {0}", panel);

        // The panel is marked as cleaning even when it turns out not to be in the list.
        panel.IsCleaning = true;
        if (_panels.Count == 0)
            return;

        var index = _panels.IndexOf(panel);
        // A panel missing from the list is ignored, and PanelCount stays the same.
        if (index == -1)
            return;

        KeyboardWrapper.Instance.Hide();

        // The count is lowered before the visibility check below, whichever path follows.
        DecreasePanelCount();

        var isPanelVisible = true;
        // isPanelVisible stays true only if every panel above is a dialog, or if there are none.
        // For [A, B, D dialog], closing B gives true, while closing A meets B and gives false.
        for (var i = _panels.Count - 1; i > index; i--)
        {
            var last = _panels[i];

            isPanelVisible = last is DynamicDialog;
            if (!isPanelVisible)
                break;
        }

        Core.LogVerbose("PanelManager.CloseInternal: {0}, isVisible={1}", panel, isPanelVisible);

        // A hidden panel is cleaned at once, without toggling or re-creation. Its own Back may
        // still take over the step.
        if (!isPanelVisible)
        {
            // Panel is not visible, so force close is not needed

            if (panel.Back())
                return;

            CleanPanel(panel);
            return;
        }

        var panelsToCreate = new List<DynamicPanel>();
        // Same collection as in BackInternal, but it starts just below the closed panel.
        for (var i = index - 1; i >= 0; i--)
        {
            var lastPanel = _panels[i];

            var isDialog = lastPanel is DynamicDialog;

            if (!lastPanel.IsCreated)
                panelsToCreate.Add(lastPanel);
            if (!isDialog)
                break;
        }

        Core.LogVerbose("PanelManager.CloseInternal: {0}, create count={1}", panel, panelsToCreate.Count);

        if (panelsToCreate.Count == 0)
        {
            // Both branches remove the panel and toggle before revealing anything. They differ
            // only in whether panels are created again and in how long the clean waits.
            FirePanelWillChange(IsSceneWillVisibleAfterClose(panel));

            _panels.Remove(panel);
            TogglePanels(false, false);

            Helper.WaitFrame(DefaultControlHideFrameDelay, () => CleanPanel(panel));
            return;
        }

        FirePanelWillChange(IsSceneWillVisibleAfterClose(panel));

        _panels.Remove(panel);

        TogglePanels(false, false);

        for (var ind = 0; ind < panelsToCreate.Count; ind++)
        {
            var pnl = panelsToCreate[ind];
            pnl.Create(null);
            Helper.WaitFrame(DefaultControlHideFrameDelay, () => BackInternalPanelCallback(pnl));
        }

        // Three frames keeps the clean after the reveal callbacks, as in BackInternal.
        Helper.WaitFrame(3, () => CleanPanel(panel));
    }

    bool IsSceneWillVisibleAfterBack()
    {
        // Ignores the top panel and reports true only when every panel below it is a dialog, or
        // when there is none. Unlike IsSceneVisible, it does not look at IsCreated.
        for (var i = _panels.Count - 2; i >= 0; i--)
        {
            var panel = _panels[i];
            var isPanelDialog = panel is DynamicDialog;

            if (isPanelDialog)
                continue;

            return false;
        }

        return true;
    }

    bool IsSceneWillVisibleAfterClose(DynamicPanel panel)
    {
        var index = _panels.IndexOf(panel);
        // A panel not in the list falls back to the current visibility.
        if (index == -1)
            return IsSceneVisible;

        // Only the panels below the given one are checked, so dialogs above it do not matter. [A,
        // B] with B given gives false because of A.
        while ((index = index - 1) >= 0)
        {
            var p = _panels[index];

            bool isPanelDialog = p is DynamicDialog;

            if (isPanelDialog)
                continue;

            return false;
        }

        return true;
    }

    #endregion

    void BackInternalPanelCallback(DynamicPanel panel)
    {
        // The panel may have been closed again, or never created, during the frame delay. In that
        // case nothing is shown and no event fires.
        if (!panel.IsCreated || panel.IsCleaning)
            return;

        // Unlike OpenPanelCallback, this neither touches IsPanelOpening nor cleans covered panels.
        panel.Visible = true;
        FirePanelOpened(panel);
    }

    /// <summary>
    ///     Decreases active panel count.
    /// </summary>
    void DecreasePanelCount()
    {
        // Clamps at zero. From 0 the count is first set to 1 and then lowered back to 0, with a
        // warning logged.
        if (PanelCount == 0)
        {
            Core.LogWarning("Extra panel cleaned");
            PanelCount = 1;
        }
        PanelCount--;
    }

    /// <summary>
    ///     Removes panel from panels list and cleans it and its data.
    /// </summary>
    void CleanPanel(DynamicPanel panel)
    {
        // Has no effect when Back or Close already removed the panel.
        _panels.Remove(panel);

        if (_panels.Count == 0)
        {
            // With no panels left, the frame rate drops to the static city-map value.
            // OpenPanelCallback raises it again for the UI.
            Application.targetFrameRate = Core.Params.CityMapStaticFramerate;
        }

        // PanelClosed handlers run before Clean, while the panel is still intact.
        FirePanelClosed(panel);

        panel.Clean();

        if (panel.Data != null)
            panel.Data.Clean();

        // Releases inactive UI draw calls left behind by the cleaned panel.
        UIDrawCall.ReleaseInactive();

        // Garbage collection and asset unloading wait one frame and are tagged with this name.
        Helper.WaitFrame(1, () =>
        {
            Core.GCCollect();
            Core.UnloadUnusedAssets();
        }, "PanelManager.CleanPanel");
    }

    /// <summary>
    ///     Called after control's open animation is finished and destroys all odd registered panels.
    /// </summary>
    void OpenPanelCallback(DynamicPanel panel)
    {
        // Cleared first, even if the panel was cleaned meanwhile, so a cancelled open does not
        // block later opens.
        IsPanelOpening = false;

        if (!panel.IsCreated || panel.IsCleaning)
            return;

        panel.Visible = true;

        var isDialog = panel is DynamicDialog;

        FirePanelOpened(panel);

        // A dialog leaves the panels beneath it alone, and the UI frame rate and CacheFind are not
        // changed.
        if (isDialog)
            return;

        // Cleans covered panels from just below the new one, down to and including the first
        // non-dialog. It stops early at one marked DontCleanPanel. For [A, D dialog, B new], D and
        // then A are cleaned. These panels stay in the list, which is why Back and Close look for
        // uncreated panels and create them again.
        for (var i = _panels.Count - 2; i >= 0; i--)
        {
            var p = _panels[i];
            if (p.DontCleanPanel)
                break;
            FirePanelClosed(p);
            p.Clean();

            if (!(p is DynamicDialog))
                break;
        }

        // Activates the new panel and deactivates everything below it.
        TogglePanels(true);
        Application.targetFrameRate = Core.Params.UIFramerate;

        UIPanel.CacheFind = false;
    }

    void FirePanelOpened(DynamicControl panel)
    {
        if (PanelOpened != null)
            PanelOpened(panel);
    }

    void FirePanelClosed(DynamicControl panel)
    {
        if (PanelClosed != null)
            PanelClosed(panel);
    }

    void FirePanelWillChange(bool isSceneWillVisible)
    {
        if (PanelWillChange != null)
            PanelWillChange(isSceneWillVisible);
    }

    #region Static methods

    public static void Back()
    {
        // BackInternal with createPanel true, run on the singleton.
        Instance.BackInternal();
    }

    public static void Close(DynamicPanel panel)
    {
        Instance.CloseInternal(panel);
    }

    public static void BackWithAlert()
    {
        // Calls Back and repeats while the panel that was on top before the call is an
        // AlertDialog. It therefore ends after going back from the first panel that is not one.
        do
        {
            var panel = Instance.ActivePanel;
            Instance.BackInternal();
            if (!(panel is AlertDialog))
                break;
        } while (true);
    }

    public static void CloseAlerts()
    {
        // Goes back only while the top panel is an AlertDialog. An empty list gives a null
        // ActivePanel and ends the loop.
        do
        {
            var panel = Instance.ActivePanel;
            if (!(panel is AlertDialog))
                break;
            Instance.BackInternal();
        } while (true);
    }

    public static void DelayedBack()
    {
        // Helper.Wait delays the Back by 0.2.
        Helper.Wait(0.2f, Back);
    }

    public static void CloseAll()
    {
        // Removes every panel at once and then fires PanelAllClosed.
        Instance.CloseAllInternal();
    }

    #endregion

    #region Popups helpers

    public static void OpenItemShop(ItemType type = ItemType.None, int groupTabId = -1)
    {
        var pd = new PanelData();
        pd.CityId = Core.Game.User.CurrentCityId;

        // The shop tab is 1 when the user already has an item of this type, otherwise 0. The tab
        // keys are set only when groupTabId is 0 or more.
        pd.Set("itemType", type);
        if (groupTabId >= 0)
        {
            pd.Set("shopTab", DataHelper.GetUserItem(type) != null ? 1 : 0);
            pd.Set("groupTab", groupTabId);
        }

        Instance.OpenPanel(typeof (ItemShopPanel), pd);

        // The sound plays after the call, even if OpenPanel returned early.
        SoundManager.Instance.PlaySoundByName("items");
    }

    public static void OpenRequirementItemShop(DictionaryInfo.ItemPrice ip)
    {
        var pd = new PanelData();
        pd.CityId = Core.Game.User.CurrentCityId;

        pd.Set("captionName", Language.Items_Store_Dialog.WindowName);
        // The item's type and group are read from the dictionary entry for the required item id.
        pd.Set("itemType", Core.Game.Dictionary.Items[ip.ItemId].Type);
        pd.Set("itemGroup", Core.Game.Dictionary.Items[ip.ItemId].ItemGroup);
        pd.Set("requiredItemId", ip.ItemId);
        pd.Set("requiredQuantity", ip.Value);
        
        Instance.OpenPanel(typeof(RequirementItemPanel), pd);

        SoundManager.Instance.PlaySoundByName("items");
    }

    public static void ShowMainMenu()
    {
        // The stack is emptied first, so the main menu opens as the only panel.
        CloseAll();
        Instance.OpenPanel(typeof (MainMenuPanel), new PanelData());
    }

    public static void OpenNews()
    {
        Instance.OpenPanel(typeof (NewsPanel));
    }

    public static void ShowSettings()
    {
        Instance.OpenPanel(typeof (SettingsPanel));
    }

    public static void OpenCraftArmorPanel(DictionaryInfo.Armor armor, bool showProgress = false)
    {
        var panelData = new PanelData();

        // If queue is empty, we should move to the progress tab
        if (!showProgress)
        {
            // A caller's true is kept. A false is replaced by whether the craft queue is empty.
            showProgress = Core.Game.User.CraftQueue.Count == 0;
        }

        panelData.Set("armor", armor);
        panelData.Set("showProgress", showProgress);

        Instance.OpenPanel(typeof (CraftArmorPanel), panelData);
    }

    public static void OpenStorehouseArmorPanel(Data.ArmorData armorData, DictionaryInfo.Armor armor)
    {
        var panelData = new PanelData();

        panelData.Set("armorData", armorData);
        panelData.Set("armor", armor);
        // The same armor data is stored both under a key and in the ArmorData property.
        panelData.ArmorData = armorData;

        Instance.OpenPanel(typeof (ArmorDetailsPanel), panelData);
    }

    public static void OpenAssaultInfo(AssaultData assaultData = null)
    {
        // Needs a military block in the current city. Without one, the call logs and opens
        // nothing.
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, Core.Game.User.CurrentCityId);
        if (building == null)
        {
            Core.LogError("Failed to find military block");
            return;
        }

        var panelData = new PanelData();
        panelData.CityId = Core.Game.User.CurrentCityId;
        // Given assault data, its detail panel opens. Otherwise the military block's building
        // panel opens on tab 1.
        if (assaultData != null)
        {
            panelData.Set("AssaultData", assaultData);
            Instance.OpenPanel(typeof (AssaultDetailsPanel), panelData);
        }
        else
        {
            panelData.Set("buildingData", building);
            panelData.Set("tabIndex", 1);
            Instance.OpenPanel(typeof (BuildingPanel), panelData);
        }
    }

    public static void OpenResearches(int cityId, ResearchType type = ResearchType.None,
        int requiredLevel = -1, bool force = false, ResearchType openResearchAfterComplete = ResearchType.None)
    {
        // Looks up the academy in the given city, not the current one, and stops with a log if
        // there is none.
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Academy, cityId);
        if (building == null)
        {
            Core.LogError("Failed to find academy");
            return;
        }

        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.Set("buildingData", building);
        panelData.Set("requiredLevel", requiredLevel);
        panelData.Set("tabIndex", 1);
        panelData.Set("force", force);
        panelData.Set("openResearchAfterComplete", openResearchAfterComplete);
        panelData.ResearchType = type;

        Instance.OpenPanel(typeof (BuildingPanel), panelData);
    }

    public static void OpenBank()
    {
        // Reports the deposit trigger before the bank opens. GoToBank follows the same steps.
        BillingStatistics.DepositTriggerEvent();
        
        var pd = new PanelData();
        pd.Set("notEnougthMoney", true);

        Instance.OpenPanel(typeof (BankPanel), pd);
    }

    public static void ShowMaintenance(int time)
    {
        var panelData = new PanelData();
        panelData.Set("time", time);

        Instance.OpenPanel(typeof (MaintenanceDialog), panelData);
    }

    public static void ShowUpdate(string url, bool isRequired)
    {
        var panelData = new PanelData();
        panelData.Set("url", url);
        panelData.Set("isRequired", isRequired);

        Instance.OpenPanel(typeof (UpdateDialog), panelData);
    }

    public static void OpenPlacementPanel(int cityId, int placementId, DictionaryInfo.Building building = null,
        float openDelay = -1)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.PlacementId = placementId;

        // The building entry is stored only when one is passed.
        if (building != null)
        {
            panelData.Set("building", building);
        }

        SoundManager.Instance.PlaySoundByName("buildings_shop");

        Instance.OpenPanel(typeof (BuildingsStorePanel), panelData, openDelay);
    }

    public static void OpenBuildingPanel(Data.BuildingData buildingData, int tab = -1, int requiredLevel = -1,
        float openDelay = -1)
    {
        var panelData = new PanelData();
        panelData.CityId = buildingData.CityId;
        panelData.PlacementId = buildingData.PlacementId;
        panelData.Set("buildingData", buildingData);
        panelData.Set("requiredLevel", requiredLevel);
        // A tab of -1 leaves the key out. requiredLevel is always stored, even at -1.
        if (tab != -1)
        {
            panelData.Set("tabIndex", tab);
        }

        SoundManager.Instance.PlaySoundByBuildingId(buildingData.Building.Type);

        Instance.OpenPanel(typeof(BuildingPanel), panelData, openDelay);
    }

    public static void OpenBuildingPanel(int cityId, int placementId, DictionaryInfo.Building building,
        float openDelay = -1)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.PlacementId = placementId;
        panelData.Set("building", building);

        // This overload passes a dictionary building and flags it with isBuilding, rather than
        // passing existing building data.
        panelData.Set("isBuilding", true);

        SoundManager.Instance.PlaySoundByBuildingId(building.Type);

        Instance.OpenPanel(typeof(BuildingPanel), panelData, openDelay);
    }

    public static void OpenFullScreenImagePanel(int cityId, UnitId id)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.Set("unitId", id);

        Instance.OpenPanel(typeof(FullScreenImagePanel), panelData);
    }

    public static void OpenDeleteBuildingDialog(Data.BuildingData building)
    {
        var panelData = new PanelData();
        panelData.CityId = building.CityId;
        panelData.Set("buildingData", building);

        Instance.OpenPanel(typeof(DeleteBuildingDialog), panelData);
    }

    public static void OpenBuildingIsInProcessDialog()
    {
        Instance.OpenPanel(typeof (BuildingIsInProcessDialog));
    }

    public static void OpenResearchIsInProcessDialog()
    {
        Instance.OpenPanel(typeof (ResearchIsInProcessDialog));
    }

    public static void ShowBuildingSpeedup(int cityId, int queueKey, bool isDestroy = false)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.QueueKey = queueKey;
        panelData.Set("isDestroy", isDestroy);

        SoundManager.Instance.PlaySoundByName("items");

        Instance.OpenPanel(typeof (BuildingSpeedupPanel), panelData);
    }

    public static void ShowResearchSpeedup(int queueKey)
    {
        var panelData = new PanelData();
        panelData.QueueKey = queueKey;

        SoundManager.Instance.PlaySoundByName("items");

        Instance.OpenPanel(typeof(ResearchSpeedupPanel), panelData);
    }

    public static void ShowCancelResearch(int queueKey)
    {
        var panelData = new PanelData();
        panelData.Set("caption", Language.Message.Attention);
        panelData.Set("text", Language.Message.YouSureYouWantToCancelUpgradingResearches);
        panelData.Set("yesText", Language.Common.Yes);
        panelData.Set("noText", Language.Common.Noo);
        // Yes cancels the research on the server and then calls Back twice.
        panelData.Set("yesAction", new Action(() =>
        {
            Core.Server.Research.Cancel(queueKey);
            Back();
            Back();
        }));
        // No just calls Back once.
        panelData.Set("noAction", new Action(Back));

        Instance.OpenPanel(typeof (AlertDialog), panelData);
    }

    public static void ShowRemoveBookmark(int bookmarkKey)
    {
        var panelData = new PanelData();
        panelData.Set("caption", Language.Bookmarks_Dialog.DeleteBookmark);
        panelData.Set("text", Language.Bookmarks_Dialog.YouSureDeleteBookmark);
        panelData.Set("yesText", Language.Common.Yes);
        panelData.Set("noText", Language.Common.Noo);
        // Here Back runs before the server call, unlike the other confirmations.
        panelData.Set("yesAction", new Action(() =>
        {
            Back();
            Core.Server.User.RemoveBookmark(bookmarkKey);
        }));
        panelData.Set("noAction", new Action(Back));

        Instance.OpenPanel(typeof (AlertDialog), panelData);
    }

    public static void ShowDestroyArmor(int armorKey)
    {
        var panelData = new PanelData();
        panelData.Set("caption", Language.Message.Attention);
        panelData.Set("text",
            Language.Message.YouSureYouWantToDismantleItemYouWillBeRefundedPartiallyOfMaterialsTakenForItemCreation);
        panelData.Set("yesText", Language.Common.Yes);
        panelData.Set("noText", Language.Common.Noo);
        // Yes dismantles the armor in the current city and then calls Back twice.
        panelData.Set("yesAction", new Action(() =>
        {
            Core.Server.Craft.DestroyArmor(Core.Game.User.CurrentCityId, armorKey);
            Back();
            Back();
        }));
        panelData.Set("noAction", new Action(Back));

        Instance.OpenPanel(typeof (AlertDialog), panelData);
    }

    public static void ShowActivateBoostDialog(object item, BoostType boostType, System.Action yesCliecked)
    {
        var panelData = new PanelData();
        panelData.Set("item", item);
        panelData.Set("boostType", boostType);
        // The caller's callback is stored unchanged under "yesClicked".
        panelData.Set("yesClicked", yesCliecked);

        Instance.OpenPanel(typeof (ActivateBoostDialog), panelData);
    }

    public static void ShowUnitTrainingSpeedup(int cityId, int queueKey)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.QueueKey = queueKey;

        SoundManager.Instance.PlaySoundByName("items");

        Instance.OpenPanel(typeof (UnitTrainingSpeedupPanel), panelData);
    }

    public static void CraftSpeedup(int cityId, int queueKey)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.QueueKey = queueKey;

        SoundManager.Instance.PlaySoundByName("items");

        Instance.OpenPanel(typeof(CraftSpeedupPanel), panelData);
    }

    public static void ShowHospitalSpeedup(int cityId, int queueKey, ParameterHandler<bool> function = null)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.QueueKey = queueKey;
        // The optional callback is stored even when it is null.
        panelData.Set("function", function);
        
        SoundManager.Instance.PlaySoundByName("items");

        Instance.OpenPanel(typeof(HospitalSpeedupPanel), panelData);
    }

    public static void OpenUnitDetails(
        int cityId,
        UnitId unitId = UnitId.Axethrower1,
        bool isMyUnit = false,
        bool isOnlyInfo = true,
        bool isDismissal = false,
        bool isBarrack = false,
        int unitCount = -1)
    {
        // A unit id that is not in the dictionary logs a warning and opens nothing.
        if (!Core.Game.Dictionary.Units.ContainsKey(unitId))
        {
            Core.LogWarning("No unit found in dictionary: {0}", unitId);
            return;
        }

        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.Set("unitId", unitId);
        panelData.Set("isOnlyInfo", isOnlyInfo);
        panelData.Set("isMyUnit", isMyUnit);
        panelData.Set("unitCount", unitCount);
        // Dismissal and barrack modes apply only to the player's own units. isDismissal true with
        // isMyUnit false stores false.
        panelData.Set("isDismissal", isDismissal && isMyUnit);
        panelData.Set("isBarrack", isBarrack && isMyUnit);
        SoundManager.Instance.PlaySoundByName("click_base", false);

        Instance.OpenPanel(typeof (UnitPanel), panelData);
    }

    public static void OpenResourceBuyPanel(int cityId, DictionaryInfo.Obtains obtains, int count = 1)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.Set("obtains", obtains);
        panelData.Set("count", count);
        
        Instance.OpenPanel(typeof(ResourcesShopPanel), panelData);
    }

    /// <summary>
    /// Same panel as the overload above, fed with a map of recovery data instead of a single
    /// obtains entry and count.
    /// </summary>
    public static void OpenResourceBuyPanel(int cityId, Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData> obtainsList)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.Set("obtainsList", obtainsList);

        Instance.OpenPanel(typeof(ResourcesShopPanel), panelData);
    }

    public static void OpenBoostPanel()
    {
        SoundManager.Instance.PlaySoundByName("boost_window_click");
        Instance.OpenPanel(typeof (BoostPanel));
    }

    public static void OpenTasksPanel()
    {
        SoundManager.Instance.PlaySoundByName("tasks");
        Instance.OpenPanel(typeof (TasksPanel));
    }

    public static void OpenEventsListPanel()
    {
        SoundManager.Instance.PlaySoundByName("daily_events");
        Instance.OpenPanel(typeof(CompetitionsListPanel));
    }

    public static void OpenEventInfoPanel(int timerId)
    {
        SoundManager.Instance.PlaySoundByName("tasks");
        var panelData = new PanelData();
        panelData.Set("timerId", timerId);
        Instance.OpenPanel(typeof(CompetitionInfoPanel), panelData);
    }

    public static void OpenBookmarksPanel(bool forMail, bool backOnClose = false)
    {
        var panelData = new PanelData();
        panelData.Set("forMail", forMail);
        panelData.Set("BackOnClose", backOnClose);

        Instance.OpenPanel(typeof (BookmarksPanel), panelData);
    }

    public static void OpenBoostShop(BoostType type)
    {
        var pd = new PanelData();
        pd.Set("BoostType", type);

        Instance.OpenPanel(typeof (BoostShopPanel), pd);
    }

    public static void OpenRoulette()
    {
        Instance.OpenPanel(typeof (RoulettePanel), new PanelData());
    }

    public static void OpenDailyBonusPanel()
    {
        Instance.OpenPanel(typeof (ChestPanel), new PanelData());
    }

    public static void OpenDailyLoginBonusPanel()
    {
        Instance.OpenPanel(typeof (DailyLoginBonusPanel), new PanelData());

        SoundManager.Instance.PlaySoundByName("reward_for_loyality");
    }

    public static void OpenMails()
    {
        var panelData = new PanelData();

        Instance.OpenPanel(typeof (MailPanel), panelData);
    }

    public static void ChangePlayerName()
    {
        Instance.OpenPanel(typeof (ChangePlayerNamePanelOld), new PanelData());
    }

    public static void DeleteUserProfile(int step = 0)
    {
        var pd = new PanelData();
        pd.Set("step", step);

        Instance.OpenPanel(typeof (DeleteProfilePanel), pd);
    }

    public static void OpenBlackList()
    {
        Instance.OpenPanel(typeof(BlackListPanel));
    }

    public static void OpenUserInfoDialog(Data.BlacklistUserData user)
    {
        var pd = new PanelData();
        pd.Set("type", UserInfoDialogType.Blacklist);
        pd.Set("user", user);
        Instance.OpenPanel(typeof(UserInfoDialog), pd);
    }

    public static void OpenUserInfoDialog(Data.ContactData user)
    {
        var pd = new PanelData();
        pd.Set("type", UserInfoDialogType.Contact);
        pd.Set("user", user);
        Instance.OpenPanel(typeof(UserInfoDialog), pd);
    }

    public static void OpenAddUserContactDialog(Data.UserData user)
    {
        var pd = new PanelData();
        pd.Set("user", user);
        Instance.OpenPanel(typeof(AddContactDialog), pd);
    }

    public static void OpenAddBlacklistUserDialog(Data.UserData user)
    {
        var pd = new PanelData();
        pd.Set("user", user);
        Instance.OpenPanel(typeof(AddBlacklistUserDialog), pd);
    }

    public static void OpenAboutGame()
    {
        Instance.OpenPanel(typeof (AboutGamePanel));
    }

    public static void OpenHelpBrowserDialog()
    {
        Instance.OpenPanel(typeof(HelpBrowserPanel));
    }

    public static void OpenHelpDialog()
    {
        Instance.OpenPanel(typeof(HelpPanel));
    }

    public static void OpenFacebookDialog()
    {
        Instance.OpenPanel(typeof (FBConnectPanel));
    }

    public static void OpenGoogleSignIn()
    {
        Instance.OpenPanel(typeof (GoogleSignInPanel));
    }

    public static void OpenPlayerProfile()
    {
        // Opens the current city's castle panel on tab 1, or logs and stops when there is no
        // castle.
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Castle, Core.Game.User.CurrentCityId);
        if (building == null)
        {
            Core.LogError("Failed to find palace");
            return;
        }

        var panelData = new PanelData();
        panelData.CityId = Core.Game.User.CurrentCityId;
        panelData.Set("buildingData", building);
        panelData.Set("tabIndex", 1);
        Instance.OpenPanel(typeof (BuildingPanel), panelData);
    }

    public static void OpenHeroPanel()
    {
        // Same pattern with the PalaceWarrior building on tab 1.
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.PalaceWarrior, Core.Game.User.CurrentCityId);
        if (building == null)
        {
            Core.LogError("Failed to find hero");
            return;
        }

        var panelData = new PanelData();
        panelData.CityId = Core.Game.User.CurrentCityId;
        panelData.Set("buildingData", building);
        panelData.Set("tabIndex", 1);

        Instance.OpenPanel(typeof (BuildingPanel), panelData);
    }

    public static void OpenCraft()
    {
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Forge, Core.Game.User.CurrentCityId);
        // Without a forge, an alert names the forge building and asks for it to be built. Its only
        // button calls Back.
        if (building == null)
        {
            var buildingType = DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Forge, CityType.Normal);
            string alertText = string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, Language.Buildings.Name[buildingType.Id]);
            OpenAlertDialog(string.Empty, alertText, Back, Language.Common.Close);
            return;
        }

        var panelData = new PanelData();
        panelData.CityId = Core.Game.User.CurrentCityId;
        panelData.Set("buildingData", building);

        Instance.OpenPanel(typeof (BuildingPanel), panelData);
    }

    public static void OpenMarchPanel()
    {
        // The command center's panel opens on tab 2.
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter, Core.Game.User.CurrentCityId);
        if (building == null)
        {
            Core.LogError("Failed to find march");
            return;
        }

        var panelData = new PanelData();
        panelData.CityId = Core.Game.User.CurrentCityId;
        panelData.Set("buildingData", building);
        panelData.Set("tabIndex", 2);

        Instance.OpenPanel(typeof (BuildingPanel), panelData);
    }

    public static void OpenNavigation()
    {
        // The watchtower's panel opens on tab 1.
        var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, Core.Game.User.CurrentCityId);
        if (building == null)
        {
            Core.LogError("Failed to find navigator");
            return;
        }

        var panelData = new PanelData();
        panelData.CityId = Core.Game.User.CurrentCityId;
        panelData.Set("buildingData", building);
        panelData.Set("tabIndex", 1);

        Instance.OpenPanel(typeof (BuildingPanel), panelData);
    }

    public static void ShowRateUsDialog(int reason)
    {
        // Does nothing at all when the rate dialog is disabled in the parameters.
        if (!Core.Params.RateUsEnabled) return;
        
        var panelData = new PanelData();
        panelData.Set("reason", reason);
        Instance.OpenPanel(typeof (RateUsDialog), panelData);

        SoundManager.Instance.PlaySoundByName("Game_rate");
    }

    public static void OpenAlertDialog(string caption, string text, Action yesAction, string yesText = null,
        Action noAction = null, string noText = null, bool showCloseXButton = false)
    {
        // Packs the arguments into an AlertDialogData and uses the overload below.
        OpenAlertDialog(new AlertDialogData(caption, text, yesAction, yesText, noAction, noText, showCloseXButton));
    }

    public static void OpenAlertDialog(AlertDialogData dialogData)
    {
        // Missing button texts fall back to the common Yes and No strings, but only when
        // Language.Common is loaded.
        if (string.IsNullOrEmpty(dialogData.NoText) && Language.Common != null)
            dialogData.NoText = Language.Common.Noo;

        if (string.IsNullOrEmpty(dialogData.YesText) && Language.Common != null)
            dialogData.YesText = Language.Common.Yes;

        var panelData = new PanelData();
        panelData.Set("caption", dialogData.Caption);
        panelData.Set("text", dialogData.Text);
        panelData.Set("showCloseXButton", dialogData.ShowCloseXButton);
        panelData.Set("yesAction", dialogData.YesAction);
        panelData.Set("yesText", dialogData.YesText);

        // noAction and noText are stored only when a no action exists, so a null NoAction gives a
        // dialog without that button.
        if (dialogData.NoAction != null)
        {
            panelData.Set("noAction", dialogData.NoAction);
            panelData.Set("noText", dialogData.NoText);
        }

        if (dialogData.CloseAction != null)
        {
            panelData.Set("closeAction", dialogData.CloseAction);
        }

        // parentControl is always stored, even when null. Warning and point are stored only when
        // present.
        panelData.Set("parentControl", dialogData.ParentControl);

        if (!string.IsNullOrEmpty(dialogData.WarningMessage))
            panelData.Set("warning", dialogData.WarningMessage);

        if (dialogData.Point != null)
            panelData.Set("point", dialogData.Point);

        Instance.OpenPanel(typeof (AlertDialog), panelData);
    }

    public static void OpenDignityAlert(Data.UserData user, int dignityId, Action yesAction, Action noAction)
    {
        var alert = new PanelData();
        alert.Set("caption", Language.Message.Attention);
        // The whole text is wrapped in one colour tag, and the user name and title each get their
        // own tag closed by [-].
        alert.Set("text", "[dca563]" + 
            string.Format(Language.PlaceOfPower_Title_Dialog.AssignToJarlNTitleN, "[ffe49c]" + DataHelper.GetUserName(user) + "[-]", "[ffe49c]" + Language.PlaceOfPower_Title_Dialog.Titles_Name[dignityId].Value + "[-]") + 
            "[-]");
        alert.Set("showCloseXButton", false);
        alert.Set("yesAction", yesAction);
        alert.Set("yesText", Language.Common.Yes);
        alert.Set("noAction", noAction);
        alert.Set("noText", Language.Common.Noo);
        alert.Set("dignityId", dignityId);
        alert.Set("userData", user);

        Instance.OpenPanel(typeof(AlertDialog), alert);
    }

    public static void OpenFBConectAwardDialog()
    {
        Instance.OpenPanel(typeof(FBConnectAwardPanel), new PanelData());
    }

    public static void OpenNotEnoughtMoneyDialog(DynamicControl parentControl = null, string warningMsg = null)
    {
        var yesText = Language.Common.Yes;

        var alert = new PanelData();
        alert.Set("text", Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold);
        // Yes first goes back from this dialog and then opens the bank.
        Action yesAction = () =>
        {
            Back();
            GoToBank();
        };
        Action noAction = Back;
        alert.Set("yesAction", yesAction);
        alert.Set("yesText", yesText);
        alert.Set("noAction", noAction);
        alert.Set("noText", Language.Common.Noo);
        alert.Set("parentControl", parentControl);

        if (!string.IsNullOrEmpty(warningMsg))
            alert.Set("warning", warningMsg);

        Instance.OpenPanel(typeof (AlertDialog), alert);
    }

    public static void OpenWarningDialog(string text)
    {
        var alert = new PanelData();
        alert.Set("caption", Language.Message.Attention);
        alert.Set("text", text);
        // A single Close button that calls Back.
        alert.Set("yesAction", new Action(Back));
        alert.Set("yesText", Language.Common.Close);

        Instance.OpenPanel(typeof(AlertDialog), alert);
    }

    public static void OpenAssaultRequirementsDialog(bool hasMilBlock, bool isAllianceMember, bool enemyIsHighLevel,
        bool enemyIsAllianceMember)
    {
        var alert = new PanelData();
        alert.Set("hasMilBlock", hasMilBlock);
        alert.Set("isAllianceMember", isAllianceMember);
        alert.Set("enemyIsHighLevel", enemyIsHighLevel);
        alert.Set("enemyIsAllianceMember", enemyIsAllianceMember);

        Instance.OpenPanel(typeof(AssaultRequirementsDialog), alert);
    }

    public static void GoToBank()
    {
        BillingStatistics.DepositTriggerEvent();
        
        var pd = new PanelData();
        pd.Set("notEnougthMoney", true);

        Instance.OpenPanel(typeof (BankPanel), data: pd);
    }

    public static void OpenQueueBusyDialog(string caption, string text)
    {
        // An alert whose single button closes it through Back.
        OpenAlertDialog(caption, text, Back, Language.Common.Close);
    }

    public static void ShowError(string caption, string text, string errorCode = null, string buttonText = null,
        Action buttonAction = null, string additionalMessage = "")
    {
        var pd = new PanelData();
        pd.Set("caption", caption);
        pd.Set("text", text);
        pd.Set("errorCode", errorCode);
        pd.Set("buttonText", buttonText);
        pd.Set("buttonAction", buttonAction);
        pd.Set("additionalMessage", additionalMessage);

        // Clears the open guard, so the error dialog opens even while another panel is waiting for
        // its open callback.
        Instance.IsPanelOpening = false;

        Instance.OpenPanel(typeof (ConnectionErrorDialog), pd);
    }

    public static void ShowMarchSpeedup(int cityId, int queueKey)
    {
        var panelData = new PanelData();
        panelData.CityId = cityId;
        panelData.QueueKey = queueKey;

        SoundManager.Instance.PlaySoundByName("items");

        Instance.OpenPanel(typeof (MarchSpeedupPanel), panelData);
    }

    public static void ShowWorldSendUnitsPanel(Data.WorldLocationData location, MarchType type)
    {
        var pd = new PanelData();
        pd.CityId = Core.Game.User.CurrentCityId;
        pd.WorldLocation = location;
        pd.Set("marchType", type);

        Instance.OpenPanel(typeof(WorldSendUnitsPanel), pd);
    }

    public static void OpenMarchDetails(Data.MarchBaseData march)
    {
        var pd = new PanelData();
        pd.CityId = march.CityId;
        pd.Set("march", march);

        Instance.OpenPanel(typeof(CommandCenterMarchDetailPanel), pd);
    }

    public static void OpenReinforceDetails(Data.ReinforceData reinforce)
    {
        var pd = new PanelData();
        pd.CityId = reinforce.CityId;
        pd.Set("reinforce", reinforce);

        Instance.OpenPanel(typeof(CommandCenterReinforceDetailPanel), pd);
    }

    public static void OpenEmbassyReinforceDetails(Data.ReinforceData reinforce, bool showHero = true, bool isWonderPanel = false)
    {
        var pd = new PanelData();
        pd.CityId = reinforce.CityId;
        pd.Set("reinforce", reinforce);
        pd.Set("showHero", showHero);
        pd.Set("isWonderPanel", isWonderPanel);

        Instance.OpenPanel(typeof(EmbassyReinforceDetailPanel), pd);
    }

    public static void OpenCancelMarchDialog(Data.MarchBaseData march)
    {
        var pd = new PanelData();
        pd.CityId = march.CityId;
        pd.Set("march", march);

        Instance.OpenPanel(typeof(MarchCancelDialog), pd);
    }

    public static void OpenSendResourcePanel(Data.AllianceMemberData member, int cityId)
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        var pd = new PanelData();
        pd.Set("cityId", cityId);
        pd.Set("user", member);
        Instance.OpenPanel(typeof(SendResourcesPanel), pd);
    }

    public static void ShowWorldLocationDialog(Data.WorldLocationData location, Point pt = null)
    {
        // A missing location, or one without data, is replaced by a location built from pt.
        if (location == null || location.Data == null)
            location = new Data.WorldLocationData(pt, null, 0);

        var kdata = KingdomHelper.GetKingdom(pt.Z);
        // On cells of type 0, the dialog opens only for a location with data whose type is neither
        // Coast nor None. On other cells it always opens.
        if(kdata.cellType[pt.X,pt.Y]==0)
            if (location == null || location.Data == null || location.Data.Type == LocationType.Coast || location.Data.Type == LocationType.None)
                return;

        var pd = new PanelData();
        pd.CityId = Core.Game.User.CurrentCityId;
        pd.WorldLocation = location;
        Instance.OpenPanel(typeof (WorldLocationDialog), pd);
    }
    
	public static void ShowWorldLocationEditBookmarkDialog(Data.WorldLocationData location, bool bookmarkEdit = false, Point point = null)
    {
        var pd = new PanelData();
		pd.CityId = Core.Game.User.CurrentCityId;
        // A given location is used; only without one is the bare point stored.
        if(location !=null)
			pd.WorldLocation = location;
	    else
		    pd.WorldLocationPoint=point;
		pd.Set("BookmarkEdit", bookmarkEdit);
        Instance.OpenPanel(typeof (WorldLocationEditBookmarkDialog), pd);
    }

    public static void ShowSimpleResourceShopPanel(ItemType itemType)
    {
        var pd = new PanelData();
        pd.CityId = Core.Game.User.CurrentCityId;
        pd.Set("itemType", itemType);
        Instance.OpenPanel(typeof (SimpleResourcesShopPanel), pd);
    }

    public static void ShowGoToPositionDialog()
    {
        Instance.OpenPanel(typeof(GoToPositionDialog));
    }

    public static void ShowWorldWonderDialog(Data.WorldLocationData location)
    {
        var pd = new PanelData { CityId = Core.Game.User.CurrentCityId, WorldLocation = location };

        Instance.OpenPanel(typeof(WorldWonderLocationDialog), pd);

        SoundManager.Instance.PlaySoundByName("Window_Place_of_Power");
    }

    public static void ShowWorldWonderPanel(Data.WorldLocationData worldLocation, int kingdomId = -1, bool showDignityTab = false)
    {
        var pd = new PanelData();
        // WorldLocation is set only when one is passed. kingdomId -1 is stored as it is.
        if (worldLocation != null)
            pd.WorldLocation = worldLocation;
		pd.Set("showDignityTab", showDignityTab);
        pd.Set("kingdomId", kingdomId);

        Instance.OpenPanel(typeof(WorldWonderPanel), pd);

        SoundManager.Instance.PlaySoundByName("Enter_Place_of_Power");
    }

    public static void ShowDignitySelectPanel(Data.UserData user)
    {
        var pd = new PanelData();
        pd.Set("selectedUser", user);

        Instance.OpenPanel(typeof(DignitySelectPanel), pd);

        SoundManager.Instance.PlaySoundByName("Window_Chose_Reputes");
    }

    public static void OpenMoveCityWithAllianceDialog(System.Action yesAction)
    {
        var pd = new PanelData();

        pd.Set("yesAction", yesAction);

        Instance.OpenPanel(typeof (MoveCityWithAllianceDialog), pd);
    }

    public static void OpenQuestList()
    {
        SoundManager.Instance.PlaySoundByName("quests_window_click");
        Instance.OpenPanel(typeof (QuestListPanel), new PanelData());
    }

    public static void OpenQuest(DictionaryInfo.QuestBase quest)
    {
        // The quest is passed to the panel by its id only.
        var panelData = new PanelData {QuestKey = quest.Id};
        
        Instance.OpenPanel(typeof (QuestPanel), panelData);
    }

    public static void ShowTaskSpeedup(int queueKey)
    {
        var panelData = new PanelData();
        panelData.QueueKey = queueKey;

        SoundManager.Instance.PlaySoundByName("items");

        Instance.OpenPanel(typeof(TaskSpeedupPanel), panelData);
    }

    public static void ShowCraftSpeedup(int key)
    {
        var panelData = new PanelData();
        panelData.CityId = Core.Game.User.CurrentCityId;
        panelData.QueueKey = key;

        SoundManager.Instance.PlaySoundByName("items");

        Instance.OpenPanel(typeof(CraftSpeedupPanel), panelData);
    }

    public static void ShowHeroChangeName(int cityId)
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);
        var panelData = new PanelData { CityId = cityId };
        Instance.OpenPanel(typeof(RenameHeroDialog), panelData);
    }

    public static void ShowHeroChangeView(int cityId)
    {
        var panelData = new PanelData { CityId = cityId };
        Instance.OpenPanel(typeof (ChangeSkinPanel), panelData);
    }

    public static void ShowHeroCharacteristics(int cityId)
    {
        var panelData = new PanelData { CityId = cityId };
        Instance.OpenPanel(typeof (HeroCharacteristicsPanel), panelData);
    }

    public static void ShowHeroSkills(int cityId)
    {
        UnityEngine.Debug.Log("PanelManagerHelper.ShowHeroSkills");
        var panelData = new PanelData { CityId = cityId };
        Instance.OpenPanel(typeof (HeroSkillsPanel), panelData);
    }

    public static void ShowHeroXpItems()
    {
        Instance.OpenPanel(typeof(HeroXpItemsPanel));
    }

    public static void ShowHeroInventory(int cityId, ProtectionType protectionType, int slotId)
    {
        var panelData = new PanelData {CityId = cityId};
        panelData.Set("protectionType", protectionType);
        panelData.Set("slotId", slotId);
        Instance.OpenPanel(typeof (HeroInventoryPanel), panelData);
    }

    public static void ShowTutorialDialog(string text,string buttonCaption, System.Action callback)
    {
        // The text, the button caption and the callback are stored unchanged for the tutorial
        // dialog.
        var panelData = new PanelData {};
        panelData.Set("text", text);
        panelData.Set("btnCaption", buttonCaption);
        panelData.Set("action", callback);
        Instance.OpenPanel(typeof(TutorialDialog), panelData);
    }

    public static void ShowKingdomLocationDialog(Data.KingdomData kdata)
    {
        var panelData = new PanelData();
        panelData.Set("KingdomData", kdata);
        Instance.OpenPanel(typeof(KingdomInfoDialog), panelData);
        SoundManager.Instance.PlaySoundByName("Window_kingdom");
    }

    public static void LetGetAcquainted()
    {
        Instance.OpenPanel(typeof(LetGetAcquaintedDialog));
        SoundManager.Instance.PlaySoundByName("familiarity_player");
    }

    public static void OpenChangeLeaderPanel(bool leaveAlliance = false)
    {
        var pd = new PanelData();
        pd.Set("leaveAlliance", leaveAlliance);

        Instance.OpenPanel(typeof (AllianceGiveLeadershipPanel), pd);
    }

    public static void OpenCantConnectToGooglePlayServeices()
    {
        Instance.OpenPanel(typeof (GoogleSignInProblem));
    }

    public static void OpenAchievementUnlockedButNotSigned(string achievement, int steps)
    {
        // While the load screen or any panel is shown, it tries again every 60 frames through
        // Helper.WaitFrame. It opens only when nothing else is visible.
        if (Ngui.gui.LoadScreenPanel.Visible || Instance.IsAnyPanelVisible)
        {
            Helper.WaitFrame(60, () => OpenAchievementUnlockedButNotSigned(achievement, steps));
        }
        else
        {
            var pd = new PanelData();
            pd.Set("achievement", achievement);
            pd.Set("steps", steps);

            Instance.OpenPanel(typeof(AchievementUnlockedButNotSigned), pd);
        }
    }

    public static MailReportResult ShowMailReport(Scroll scroll, Data.ReportMailData mail)
    {
        // Clears the scroll and adds the short info block before anything that depends on the mail
        // type.
        scroll.CleanChilds();
        
        scroll.AddChild<ReportMailShortInfo>();

        MailReportResult result = null;

        // Alliance mails always get the image. Spy battles are chosen by battle type, and the
        // others by AllianceType: AttackLose and DefendLose use the attack layout, AttackWin and
        // DefendWin the defence layout. Any other alliance type adds nothing further and returns
        // null.
        if (mail.IsAlliance)
        {
            scroll.AddChild<ReportMailImage>();

            if (mail.Battle.Type == BattleMailType.SpyAttack)
            {
                result = AddSpyAttackBlocks(scroll, mail);
            }
            else if (mail.Battle.Type == BattleMailType.SpyDefence)
            {
                result = AddSpyDefenceBlocks(scroll, mail);
            }
            else
            {
                switch (mail.AllianceType)
                {
                    case MessageType.AttackLose:
                        result = (AddBattleAttackBlocks(scroll, mail));
                        break;
                    case MessageType.AttackWin:
                        result = AddDefenceBlocks(scroll, mail);
                        break;
                    case MessageType.DefendLose:
                        result = AddBattleAttackBlocks(scroll, mail);
                        break;
                    case MessageType.DefendWin:
                        result = AddDefenceBlocks(scroll, mail);
                        break;
                }
            }

            return result;
        }

        // The four fail types get no image and only a text block.
        if (mail.Type != MailType.AttackFail && mail.Type != MailType.SpyFail && mail.Type != MailType.ReinforceFail && mail.Type != MailType.AssaultFail)
        {
            scroll.AddChild<ReportMailImage>();
        }
        
        switch (mail.Type)
        {
            case MailType.BattleMail:
                var battle = mail.Battle;
                switch (battle.Type)
                {
                    case BattleMailType.BattleAttack:
                        result = AddBattleAttackBlocks(scroll, mail);
                        break;
                    case BattleMailType.BattleDefence:
                        result = AddDefenceBlocks(scroll, mail);
                        break;
                    case BattleMailType.SpyAttack:
                        result = AddSpyAttackBlocks(scroll, mail);
                        break;
                    case BattleMailType.SpyDefence:
                        result = AddSpyDefenceBlocks(scroll, mail);
                        break;
                    case BattleMailType.HunterAttack:
                        result = AddLootBlocks(scroll, mail);
                        break;
                    case BattleMailType.AssaultAttack:
                        result = AddAssaultBlocks(scroll, mail);
                        break;
                    case BattleMailType.AssaultDefence:
                        result = AddAssaultDefenceBlocks(scroll, mail);
                        break;
                }

                break;

            case MailType.ReinforceMail:
                result = AddReinforceBlocks(scroll, mail);
                break;

            case MailType.InterceptedLootMail:
                result = AddLootBlocks(scroll, mail);
                break;

            case MailType.ResourcesComeMail:
                result = AddResourcesBlocks(scroll, mail);
                break;

            case MailType.AttackFail:
            case MailType.SpyFail:
            case MailType.ReinforceFail:
            case MailType.AssaultFail:
                AddFailBlock(scroll, mail);
                break;
        }

        // Null for reinforce, loot, resource and fail mails, and for unmatched types. Otherwise it
        // holds what the chosen builder returned.
        return result;
    }

    /// <summary>
    /// Carries the settings read by OpenAlertDialog. The constructor fills the first seven fields;
    /// ParentControl, WarningMessage, CloseAction and Point must be set directly.
    /// </summary>
    public class AlertDialogData
    {
        public AlertDialogData()
        {
        }

        public AlertDialogData(string caption, string text, Action yesAction, string yesText = null, Action noAction = null, string noText = null, bool showCloseXButton = false)
        {
            Caption = caption;
            Text = text;
            YesAction = yesAction;
            YesText = yesText;
            NoAction = noAction;
            NoText = noText;
            ShowCloseXButton = showCloseXButton;
        }

        public string Caption;
        public string Text;
        public Action YesAction;
        public string YesText;
        public Action NoAction;
        public string NoText;
        public DynamicControl ParentControl;
        public string WarningMessage;
        public Action CloseAction;
        public bool ShowCloseXButton;
        public Point Point;
    }

    #region Mail reports

    /// <summary>
    /// The details switcher and the details block added to the scroll. A builder returns null
    /// instead when it adds no details.
    /// </summary>
    public class MailReportResult
    {
        public ReportMailDetails DetailsSwitcher;
        public ReportMailDetailsInformation Details;
    }

    private static MailReportResult AddBattleAttackBlocks(Scroll scroll, Data.ReportMailData mail)
    {
        var battle = mail.Battle;
        var isAttackerMine = mail.IsAttackerMine;
        // The resource block is added only when the attacker won and resources are present.
        if (battle.ResultType == BattleResultType.AttackerWins && battle.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>();
        }

        DynamicControl layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);

        layout.AddChild(new ReportMailUser(isAttackerMine, "User"), -1);

        // The attacker goes in the left column, with isAttackerMine. The defender goes on the
        // right with the opposite flag, as an alliance block when the defender's location is an
        // alliance capital.
        layout.AddChild(mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital ? new ReportMailAlliance(!isAttackerMine, "User") : new ReportMailUser(!isAttackerMine, "User"), -1);
        scroll.AddChild(new VBorderSpacingControl(6), -1);

        layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(isAttackerMine, 3, true), -1);
        // An alliance capital whose alliance id is 0 gets an empty spacer in place of the
        // defender's units.
        if (mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital && mail.Battle.Defender.User.Alliance.Id == 0)
            layout.AddChild(CreateEmptyBlock());
        else
            layout.AddChild(new ReportMailUserUnitsBattle(!isAttackerMine, 3, true), -1);

        // Details are added only when the attacker won.
        if (battle.ResultType != BattleResultType.AttackerWins)
        {
            return null;
        }

        //Metropol variant
        if(mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital)
        {
            // For a capital, the details appear only if the current user is the main attacker or
            // one of the attackers.
            bool cond = battle.Attacker.User.Id == Core.Game.User.Id;
            for (int i=0; i < battle.Attackers.Count; ++i)
            {
                if (battle.Attackers[i].User.Id == Core.Game.User.Id)
                {
                    cond = true;
                    break;
                }
            }
            if (cond == false)
                return null;
        }
        scroll.AddChild(new VBorderSpacingControl(16), -1);
        var details = scroll.AddChild<ReportMailDetails>();
        var detailsInfo = scroll.AddChild(new ReportMailDetailsInformation(mail), -1) as ReportMailDetailsInformation;

        return new MailReportResult { DetailsSwitcher = details, Details = detailsInfo };
    }

    private static MailReportResult AddDefenceBlocks(Scroll scroll, Data.ReportMailData mail)
    {
        var battle = mail.Battle;
        // The resource block is added only for a BattleDefence the defender won, when resources
        // are present.
        if (battle.Type == BattleMailType.BattleDefence && battle.ResultType == BattleResultType.DefenderWins && battle.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>();
        }

        // The left column gets false and the right column true, with the left one drawn as an
        // alliance block at a capital.
        DynamicControl layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        if (mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital)
            layout.AddChild(new ReportMailAlliance(false, "User"), -1);
        else
            layout.AddChild(new ReportMailUser(false, "User"), -1);
        layout.AddChild(new ReportMailUser(true, "User"), -1);

        scroll.AddChild(new VBorderSpacingControl(6), -1);

        layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(false, 3, true), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(true, 3, true), -1);

        //metropol variant
        if (mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital)
        {
            // For a capital, the details appear only if the current user is the defender or one of
            // the reinforcements. Otherwise they are added whatever the result.
            bool cond = battle.Defender.User.Id == Core.Game.User.Id;
            for (int i = 0; i < battle.Reinforces.Count; ++i)
            {
                if (battle.Reinforces[i].User.Id == Core.Game.User.Id)
                {
                    cond = true;
                    break;
                }
            }
            if (cond == false)
                return null;
        }
        scroll.AddChild(new VBorderSpacingControl(6), -1);
        var details = scroll.AddChild<ReportMailDetails>();
        var detailsInfo = scroll.AddChild(new ReportMailDetailsInformation(mail), -1) as ReportMailDetailsInformation;

        return new MailReportResult { DetailsSwitcher = details, Details = detailsInfo };
    }

    private static MailReportResult AddAssaultBlocks(Scroll scroll, Data.ReportMailData mail)
    {
        var battle = mail.Battle;
        var isAttackerMine = mail.IsAttackerMine;
        // Same as the battle attack layout, but with no empty spacer and no capital participant
        // check.
        if (battle.ResultType == BattleResultType.AttackerWins && battle.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>();
        }

        DynamicControl layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportMailUser(isAttackerMine, "User"), -1);
        layout.AddChild(mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital ? new ReportMailAlliance(!isAttackerMine, "User") : new ReportMailUser(!isAttackerMine, "User"), -1);

        scroll.AddChild(new VBorderSpacingControl(6), -1);

        layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(isAttackerMine, 3, true), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(!isAttackerMine, 3, true), -1);

        if (battle.ResultType != BattleResultType.AttackerWins)
        {
            return null;
        }

        scroll.AddChild(new VBorderSpacingControl(16), -1);
        var details = scroll.AddChild<ReportMailDetails>();
        var detailsInfo = scroll.AddChild(new ReportMailDetailsInformation(mail), -1) as ReportMailDetailsInformation;

        return new MailReportResult { DetailsSwitcher = details, Details = detailsInfo };
    }

    private static MailReportResult AddAssaultDefenceBlocks(Scroll scroll, Data.ReportMailData mail)
    {
        var battle = mail.Battle;
        // Same as the defence layout, keyed on AssaultDefence for the resource block.
        if (battle.Type == BattleMailType.AssaultDefence && battle.ResultType == BattleResultType.DefenderWins && battle.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>();
        }

        DynamicControl layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital ? new ReportMailAlliance(false, "User") : new ReportMailUser(false, "User"), -1);
        layout.AddChild(new ReportMailUser(true, "User"), -1);

        scroll.AddChild(new VBorderSpacingControl(6), -1);

        layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(false, 3, true), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(true, 3, true), -1);

        //metropol variant
        if (mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital)
        {
            bool cond = battle.Defender.User.Id == Core.Game.User.Id;
            for (int i = 0; i < battle.Reinforces.Count; ++i)
            {
                if (battle.Reinforces[i].User.Id == Core.Game.User.Id)
                {
                    cond = true;
                    break;
                }
            }
            if (cond == false)
                return null;
        }
        scroll.AddChild(new VBorderSpacingControl(6), -1);
        var details = scroll.AddChild<ReportMailDetails>();
        var detailsInfo = scroll.AddChild(new ReportMailDetailsInformation(mail), -1) as ReportMailDetailsInformation;

        return new MailReportResult { DetailsSwitcher = details, Details = detailsInfo };
    }

    private static MailReportResult AddSpyAttackBlocks(Scroll scroll, Data.ReportMailData mail)
    {
        var battle = mail.Battle;
        // When the attacker won, the resource block (if there are resources) and the spy unit info
        // are placed above the user rows.
        if (battle.ResultType == BattleResultType.AttackerWins)
        {
            if (battle.Resources != null)
            {
                scroll.AddChild<ReportMailResourceGain>();
                scroll.AddChild(new VBorderSpacingControl(6), -1);
            }

            scroll.AddChild(new ReportMailSpyUnitsInfoBlock(true, 5), -1);
            scroll.AddChild(new VBorderSpacingControl(6), -1);
        }

        DynamicControl layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportMailUser(true, "User"), -1);
        layout.AddChild(mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital ? new ReportMailAlliance(false, "User") : new ReportMailUser(false, "User"), -1);
        scroll.AddChild(new VBorderSpacingControl(6), -1);

        layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(true, 3, true), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(false, 3, true), -1);

        // Details are added only when the spy attack succeeded.
        if (battle.ResultType != BattleResultType.AttackerWins)
        {
            return null;
        }

        scroll.AddChild(new VBorderSpacingControl(6), -1);
        var details = scroll.AddChild<ReportMailDetails>();
        var detailsInfo = scroll.AddChild(new ReportMailDetailsInformation(mail), -1) as ReportMailDetailsInformation;

        return new MailReportResult { DetailsSwitcher = details, Details = detailsInfo };
    }

    private static MailReportResult AddSpyDefenceBlocks(Scroll scroll, Data.ReportMailData mail)
    {
        var battle = mail.Battle;
        // The defender is on the left and the spy on the right. The details are always added.
        if (battle.Type == BattleMailType.BattleDefence && battle.ResultType == BattleResultType.DefenderWins && battle.Resources != null)
        {
            scroll.AddChild<ReportMailResourceGain>();
        }

        DynamicControl layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        if (mail.Battle.Defender.User.Location.Type == LocationType.AllianceCapital)
            layout.AddChild(new ReportMailAlliance(false, "User"), -1);
        else
            layout.AddChild(new ReportMailUser(false, "User"), -1);
        layout.AddChild(new ReportMailUser(true, "User"), -1);

        scroll.AddChild(new VBorderSpacingControl(6), -1);

        layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(false, 3, true), -1);
        layout.AddChild(new ReportMailUserUnitsBattle(true, 3, true), -1);
        scroll.AddChild(new VBorderSpacingControl(6), -1);

        var details = scroll.AddChild<ReportMailDetails>();
        var detailsInfo = scroll.AddChild(new ReportMailDetailsInformation(mail), -1) as ReportMailDetailsInformation;

        return new MailReportResult { DetailsSwitcher = details, Details = detailsInfo };
    }

    private static MailReportResult AddReinforceBlocks(Scroll scroll, Data.ReportMailData mail)
    {
        // The unit block is followed by the receiver on the left and the sender on the right. No
        // details are returned.
        scroll.AddChild(new ReportMailUserUnits(true, 5, true, false), -1);
        scroll.AddChild(new VBorderSpacingControl(6), -1);

        DynamicControl layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportMailUserReinforce(mail.Reinforce.Receiver, true, "UserReinforce"));
        layout.AddChild(new ReportMailUserReinforce(mail.Reinforce.Sender, false, "UserReinforce"));

        return null;
    }

    private static MailReportResult AddLootBlocks(Scroll scroll, Data.ReportMailData mail)
    {
        // A resource block followed by the player's units, with no details.
        scroll.AddChild<ReportMailResourceGain>();
        scroll.AddChild(new ReportMailUserUnits(true, 5, false, false), -1);

        return null;
    }

    private static MailReportResult AddResourcesBlocks(Scroll scroll, Data.ReportMailData mail)
    {
        // The incoming resources block, then per-side details with true on the left and false on
        // the right.
        scroll.AddChild<ReportMailResourcesCome>();
        scroll.AddChild(new VBorderSpacingControl(6), -1);
        DynamicControl layout = scroll.AddChild(new HorizontalLayout(HorizontalAnchor.Center), -1);
        layout.AddChild(new ReportUserResourcesDetails(true), -1);
        layout.AddChild(new ReportUserResourcesDetails(false), -1);
        return null;
    }

    private static void AddFailBlock(Scroll scroll, Data.ReportMailData mail)
    {
        var block = scroll.AddChild<MailDescriptionBlock>();
        // The fail reason enum, cast to int, indexes the localized list for that fail type.
        switch (mail.Type)
        {
            case MailType.AttackFail:
                block.Reason = (string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Attack[(int)mail.AttackFail.Reason];
                break;
            case MailType.SpyFail:
                block.Reason = (string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Espionage[(int)mail.SpyFail.Reason];
                break;
            case MailType.ReinforceFail:
                block.Reason = (string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Reinforcements[(int)mail.ReinforceFail.Reason];
                break;
            case MailType.AssaultFail:
                block.Reason = (string)Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted_Onslaught[(int)mail.AssaultFail.Reason];
                break;
        }
    }

    private static SpacingControl CreateEmptyBlock()
    {
        // A fixed-size spacer that takes the place of the defender's units column.
        return new SpacingControl(368, 0);
    }

    #endregion
    #endregion
}
