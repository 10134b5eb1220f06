/*
 * Switches between the city, world and kingdoms maps. SetCurrentView picks the map for a location
 * type, and ActivateView starts a coroutine for the switch. The coroutine fades the load screen in
 * if it isn't already shown, then plays music and deactivates the old map. It unloads unused
 * assets, waits briefly for the kingdom list when needed, activates the new map, raises Changed
 * and fades out. Init waits for the game to be ready, shows the city, and then follows GUI
 * location changes and game stops. IsSwitching stays true while a switch runs.
 */
using System.Collections;
using UnityEngine;

public class ViewSwitcher : MonoBehaviour
{
    public MapView CityView;
    public MapView WorldView;
    public MapView KingdomsView;
    public MapView CurrentView;
    public GUILocationType CurrentViewType = GUILocationType.City;

    public static ViewSwitcher Instance { get; private set; }

    public bool IsSwitching { get; private set; }

    public void SetCurrentView(GUILocationType type, bool playMusic = true)
    {
        Application.targetFrameRate = Core.Params.CityMapStaticFramerate;
        CurrentViewType = type;

        switch (CurrentViewType)
        {
            case GUILocationType.City:
                ActivateView(CityView, playMusic);
                break;
            case GUILocationType.World:
                ActivateView(WorldView, playMusic);
				Core.Game.BuildingManager.StopBuildingMode();
                break;
            case GUILocationType.Kingdoms:
				Core.Game.BuildingManager.StopBuildingMode();
                // Marks the list expired before requesting it; the switch coroutine waits while
                // this flag stays set.
                Core.Game.KingdomManager.IsKingdomListExpired = true;
                Core.Server.Kingdom.RequestKingdoms();
                ActivateView(KingdomsView, playMusic);
                break;
        }
    }

    public event EmptyHandler Changed;

    private IEnumerator ActivateViewCoroutine(MapView nextView, bool playMusic)
    {
        yield return null;

        // The coroutine drives ChangeScreenState only when the load panel was hidden at the start.
        bool controlLoadScreen = !Ngui.gui.LoadScreenPanel.Visible;
        if (controlLoadScreen)
        {
            Ngui.gui.Common.ChangeScreenState = 1;
            yield return new WaitForSeconds(0.8f);
        }

        if (playMusic)
        {
            PlayMapMusic();
        }

        if (CurrentView != null)
        {
            CurrentView.ChangeActiveState(false);
        }

        yield return Resources.UnloadUnusedAssets();

        if (nextView is KingdomsView)
        {
            int cnt = 0;
            // Polls at most 16 times at 0.2 s, about 3.2 s in all, then activates the kingdoms map
            // anyway.
            while (Core.Game.KingdomManager.IsKingdomListExpired)
            {
                yield return new WaitForSeconds(0.2f);
                if (++cnt > 15)
                {
                    break;
                }
            }
        }

        CurrentView = nextView;

        if (CurrentView != null)
        {
            CurrentView.ChangeActiveState(true);
        }

        if (Changed != null)
        {
            Changed();
        }
        // Maps whose HideClouds is false end here and skip the load-screen fade-out.
        if (!CurrentView.HideClouds)
        {
            IsSwitching = false;
            yield break;
        }
        yield return new WaitForSeconds(0.2f);
        if (controlLoadScreen && Ngui.gui.Common.ChangeScreenState > 0)
        {
            Ngui.gui.Common.ChangeScreenState = 2;
            yield return new WaitForSeconds(0.7f);
            Ngui.gui.Common.ChangeScreenState = 0;
        }
        IsSwitching = false;
    }

    private void PlayMapMusic()
    {
        SoundManager.Instance.PlayMusicByName(CurrentViewType == GUILocationType.City ? "city_map" : "global_map");
    }

    private void ActivateView(MapView view, bool playMusic)
    {
        // Picking the map already shown does nothing: no switch starts, and IsSwitching keeps its
        // value.
        if (view == CurrentView)
        {
            return;
        }

        IsSwitching = true;

        StartCoroutine(ActivateViewCoroutine(view, playMusic));
    }

    private void Awake()
    {
        Instance = this;

        StartCoroutine(Init());

    }

    /// <summary>
    /// Init on each map sets Active to false; KingdomsView also finds its input controller here.
    /// </summary>
    public void InitViews()
    {
        CityView.Init();
        WorldView.Init();
        KingdomsView.Init();
    }

    private IEnumerator Init()
    {
        // Polls every frame until the game core exists and is ready.
        while (Core.Game == null || !Core.Game.IsReady)
        {
            yield return null;
        }

        Core.Game.GameStarted += GameStartedHandler;

        // Shows the city first, without music.
        SetCurrentView(GUILocationType.City, false);

        Core.GuiManager.LocationChanged += LocationChangedHandler;

        Core.Game.GameStopped += GameStoppedHandler;
    }

    private void GameStartedHandler()
    {
        PlayMapMusic();
    }

    private void LocationChangedHandler()
    {
        SetCurrentView(Core.GuiManager.GuiLocation);
    }

    private void GameStoppedHandler()
    {
        SetCurrentView(GUILocationType.City, false);
    }
}
