/*
 * Plays game sound effects and background music loaded through Bundles.Sounds, and turns game
 * events into named clips. A lazily created singleton adds two SoundSource components to the
 * scene's AudioListener object: a looping one for music and a non-looping one for effects. The
 * music and sound on/off flags are stored in PlayerPrefs. Every PlaySoundBy… and PlayMusicByName
 * call first runs Init, which fails until Core.Game is ready and PanelManager exists; its first
 * success subscribes the handlers to the game managers, the view switcher, the panels and server
 * popups. Those handlers pick a clip name and pass it to PlaySoundByName, which builds a bundle
 * path for PlaySound. Effects played with fadeInOut lower the music to 0.5 and then raise it back
 * frame by frame after the clip ends.
 */
using System;
using System.Collections.Generic;
using Server;
using UnityEngine;
using Object = UnityEngine.Object;

public class SoundManager
{
	#region Constants
	/// <summary>
	/// PlayerPrefs keys holding 1 or 0 for the two flags; the constructor reads them with default
	/// 1, so both start on when nothing is stored.
	/// </summary>
	private const string IS_MUSIC_KEY = "Vikings.IsMusic";
	private const string IS_SOUND_KEY = "Vikings.IsSound";
	/// <summary>
	/// Effect paths are built as prefix + name + FORMAT_MP3, so PlaySoundByName(MAIL) loads
	/// "sounds/mail.unity3d".
	/// </summary>
	private const string PATH_ROOT = "sounds/";
	private const string PATH_MUSIC = "sounds/musics/";
	/// <summary>
	/// Path for Resources.Load in PlayPreloaderTheme; the asset's bytes are an asset bundle, and
	/// this path is not passed to Bundles.Sounds.
	/// </summary>
	private const string PATH_PRELOADER_THEME = "resources/sounds/musics/preloader_theme";
	private const string PATH_BUILDINGS = "sounds/";
	private const string FORMAT_MP3 = ".unity3d";
	/// <summary>
	/// Clip names become the file part of the bundle path exactly as written, including the
	/// mixed-case ones further down such as ENTER_PLACE_OF_POWER.
	/// </summary>
	public const string CITY_MAP = "city_map";
	public const string GLOBAL_MAP = "global_map";
	public const string ACCELERATION = "acceleration";
	public const string ACTION_CANCELED = "action_canceled";
	public const string ALLIANCE = "alliance";
	public const string ALLIANCE_CREATED = "alliance_created";
	public const string ALLIANCE_DISSOLVED = "alliance_dissolved";
	public const string APPLY_SUBJECT = "apply_subject";
	public const string ATTACK_ESPIONAGE = "attack_espionage";
	public const string ATTACK_FAILED = "attack_failed";
	public const string ATTACK_WIN = "attack_win";
	public const string BARRACKS_CLICK = "barracks_click";
	public const string BUILDINGS_SHOP = "buildings_shop";
	public const string CITY_MOVED = "city_moved";
	public const string CITY_THEME_V3 = "city_theme_v3";
	public const string CLICK_BASE = "click_base";
	public const string CONSTRUCTION_DESTRUCTION = "construction_destruction";
	public const string CONSTRUCTION_END = "construction_end";
	public const string CONSTRUCTION_START = "construction_start";
	public const string DRESS_THING = "dress_thing";
	public const string GET_OUT_THE_ALLIANCE = "get_out_the_alliance";
	public const string HIRE_A_HERO = "hire_a_hero";
	public const string ITEMS = "items";
	public const string JOIN_THE_ALLIANCE = "join_the_alliance";
	public const string MAIL = "mail";
	public const string MANOR_CLICK = "manor_click";
	public const string MAP_TRANSITION = "map_transition";
	public const string MARKET_CLICK = "market_click";
	public const string MEAD_HALL_CLICK = "mead_hall_click";
	public const string MORE = "more";
	public const string NEW_TASK = "new_task";
	public const string ODINS_TEMPLE_CLICK = "odins_temple_click";
	public const string ORACLE_CLICK = "oracle_click";
	public const string ORE_WASHING_CLICK = "ore_washing_click";
	public const string OUTLANDS_THEME = "outlands_theme";
	public const string PALACE_CLICK = "palace_click";
	public const string PATROL_CLICK = "patrol_click";
	public const string PICK_UP_AWARD = "pick_up_award";
	public const string PURCHASE = "purchase";
	public const string REMOVE_THING = "remove_thing";
	public const string RESEARCH_END = "research_end";
	public const string RESEARCH_START = "research_start";
	public const string RESOURCE_FOOD = "resource_food";
	public const string RESOURCE_GOLD = "resource_gold";
	public const string RESOURCE_IRON = "resource_iron";
	public const string RESOURCE_SILVER = "resource_silver";
	public const string RESOURCE_STONE = "resource_stone";
	public const string RESOURCE_WOOD = "resource_wood";
	public const string SAWMILL_CLICK = "sawmill_click";
	public const string SHELTER_CLICK = "shelter_click";
	public const string SMITHY_CLICK = "smithy_click";
	public const string STOCKYARD_CLICK = "stockyard_click";
	public const string STONE_PIT_CLICK = "stone_pit_click";
	public const string TASKS = "tasks";
	public const string TASK_START = "task_start";
	public const string TASK_COMPLETE = "task_complete";
	public const string THING_CREATE_END = "thing_create_end";
	public const string THING_CREATE_END_V2 = "thing_create_end_v2";
	public const string THING_CREATE_START = "thing_create_start";
	public const string TRAINING_END = "training_end";
	public const string TRAINING_START = "training_start";
	public const string WALL_CLICK = "wall_click";
	public const string WARNING_WINDOW = "warning_window";
	public const string WARRIORS_PALACE_CLICK = "warriors_palace_click";
	public const string WASTELAND = "wasteland";
	public const string WINDOW_CLOSE = "window_close";
	public const string ROULETTE_CLICK = "roulette_click";
	public const string ROULETTE_CARD_TURN = "roulette_card_turn";
	public const string ROULETTE_CARD_MIX = "roulette_card_mix";
	public const string ROULETTE_CARD_CHOOSE = "roulette_card_choose";
	public const string BOOST_WINDOW_CLICK = "boost_window_click";
	public const string QUEST_WINDOW_CLICK = "quests_window_click";
	public const string INFIRMARY_CLICK = "infirmary_click";
	public const string START_TREATMENT = "start_treatment";
	public const string TREATMENT_COMPLETE = "treatment_complete";
	public const string HIDE_TROOPS = "hide_troops";
	public const string BACK_TROOPS = "back_troops";
	public const string THING_DESTROYED = "thing_destroyed";
	public const string SEND_RESOURCES = "send_resources";
	public const string SKILL_UP = "skill_up";
	public const string SEND_APP_ALLIANCE = "send_app_alliance";
	public const string RANK_PLAYER_CHANGED = "rank_player_changed";
    public const string ALLIANCE_INVITATION_CANCEL = "alliance_invitation_cancel";
	public const string MAKE_ALLIANCE_LEADER = "make_alliance_leader";
	public const string BANK_CLICK = "bank_click";

	// stuff sounds
	public const string ESPIONAGE = "espionage";
	public const string ATTACK = "attack";
	public const string CHEST_OPEN = "chest_open";

	// vip window sound
	public const string VIP_STATUS_CLICK = "vip_status_click";

	// for victory
	public const string LEVEL_UP = "level_up";

	public const string SQUAD_RETURNED = "squad_returned";

	public const string TAP_MATERIAL = "tap_material";
	public const string UNITS_DISBANDED = "units_disbanded";
	public const string TROOPS_REACHED = "troops_reached";
	public const string RETURN_TROOPS = "return_troops";

	public const string SHARE = "share";
	public const string REWARD_FOR_LOYALITY = "reward_for_loyality";

	// global map events
	public const string DAILY_EVENTS = "daily_events";
	public const string MILITARY_ALLIANCE = "military_alliance";
	public const string FAMILIARITY_PLAYER = "familiarity_player";
	public const string ENTER_PLACE_OF_POWER = "Enter_Place_of_Power";
	public const string GAME_RATE = "Game_rate";
	public const string NEGATIVE_REPUTE = "negative_repute";
	public const string POSITIVE_REPUTE = "positive_repute";
	public const string WINDOW_CHOSE_REPUTES = "Window_Chose_Reputes";
	public const string WINDOW_KINGDOM = "Window_kingdom";
	public const string WINDOW_PLACE_OF_POWER = "Window_Place_of_Power";

	#endregion Constants
	#region Variables

	/// <summary>
	/// Maps a building type to its click clip; filled once by the constructor, and
	/// PlaySoundByBuildingId plays nothing for types missing here.
	/// </summary>
	private readonly Dictionary<DictionaryInfo.BuildingType, string> _buildingsSoundsDictionary = new Dictionary<DictionaryInfo.BuildingType, string>();
	private AudioListener _listener;
	/// <summary>
	/// Static but created by the instance constructor; the static IsMusicOn/IsSoundOn setters write
	/// volumes on these, so Instance has to exist before those setters are used.
	/// </summary>
	private static SoundSource _music;
	private static SoundSource _sound;
	/// <summary>
	/// Bundle path of the music track currently held, kept so UnloadMusic can release it when the
	/// next track arrives; null or empty when none is held.
	/// </summary>
	private string _musicName; 
	/// <summary>
	/// Set on the first successful Init so that later calls do not subscribe the handlers again.
	/// </summary>
	private bool _isInited;
	private static bool _isMusicOn;
	private static bool _isSoundOn;
	private static SoundManager _instance;
	/// <summary>
	/// True while a TaskSpeedupPanel is open; TaskChangeHandler then plays ACCELERATION instead of
	/// TASK_START for started tasks.
	/// </summary>
	private bool _isTaskSpeedUpPanelOpened;
	#endregion Variables
	#region Constructors
	/// <summary>
	/// Only Instance calls this. The sources must be added before IsMusicOn/IsSoundOn are assigned,
	/// because those setters set volumes on them; FindObjectOfType needs an AudioListener in the
	/// scene.
	/// </summary>
	private SoundManager()
	{
		FillBuildingsSounds();
		_listener = Object.FindObjectOfType<AudioListener>();
		_music = _listener.gameObject.AddComponent<SoundSource>();
		_music.Priority = 1;
		_sound = _listener.gameObject.AddComponent<SoundSource>();
		_music.Loop = true;
		_sound.Loop = false;

		// A stored 1 or 0 becomes true or false. Assigning through the properties also sets the
		// volumes and writes the value back to PlayerPrefs.
		IsMusicOn = Convert.ToBoolean(PlayerPrefs.GetInt(IS_MUSIC_KEY, 1));
		IsSoundOn = Convert.ToBoolean(PlayerPrefs.GetInt(IS_SOUND_KEY, 1));

		// This subscribes handlers only if the game is already ready; otherwise the first later
		// play call retries.
		Init();
	}
	#endregion Constructors
	#region Properties
	/// <summary>
	/// The "on" level for music; MusicFadeIn stops raising the volume once it reaches this value.
	/// </summary>
	private static float _maxMusicVolume = 0.9f;
	public static bool IsMusicOn
	{
		get { return _isMusicOn; }
		set
		{
			_isMusicOn = value;
			// Off is done by zero volume, not by stopping, so a track keeps running silently and
			// is heard again at 0.9 when music is switched back on.
			_music.Volume = _isMusicOn ? SoundManager._maxMusicVolume : 0;
			PlayerPrefs.SetInt(IS_MUSIC_KEY, _isMusicOn ? 1 : 0);
		}
	}

	public static bool IsSoundOn
	{
		get { return _isSoundOn; }
		set
		{
			_isSoundOn = value;
			_sound.Volume = _isSoundOn ? 1 : 0;
			PlayerPrefs.SetInt(IS_SOUND_KEY, _isSoundOn ? 1 : 0);
		}
	}

	/// <summary>
	/// Lazy singleton with no locking; the first access runs the constructor.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SoundManager();
			}
			return _instance;
		}
	}
	#endregion Properties
	#region Methods
	/// <summary>
	/// Unlike the other overload, this one takes the fade flag from the caller, does not skip empty
	/// names and always uses PATH_ROOT.
	/// </summary>
	public void PlaySoundByName(string name, bool fadeInOut)
	{
		if (!Init())
		{
			return;
		}
		PlaySound(PATH_ROOT + name + FORMAT_MP3, fadeInOut);
	}

	/// <summary>
	/// "\0" marks "use PATH_ROOT". A custom prefix is joined directly to the name, so it needs its
	/// trailing '/': passing PATH_MUSIC for "x" gives "sounds/musics/x.unity3d". This overload
	/// always requests music ducking.
	/// </summary>
	public void PlaySoundByName(string name, string path = "\0")
	{
		if (!Init())
		{
			return;
		}
		// An empty name plays nothing, so this covers popups whose sound is "".
		if (name == string.Empty)
		{
			return;
		}

		path = path == "\0" ? PATH_ROOT : path;

		PlaySound(path + name + FORMAT_MP3, true);
	}

	public void PlaySoundByBuildingId(DictionaryInfo.BuildingType buildingType)
	{
		if (!Init())
		{
			return;
		}
		if (!_buildingsSoundsDictionary.ContainsKey(buildingType))
		{
			return;
		}

		PlaySound(PATH_ROOT + _buildingsSoundsDictionary[buildingType] + FORMAT_MP3, true);
	}

	/// <summary>
	/// The clip loads asynchronously, and the track is switched only inside the callback.
	/// </summary>
	public void PlayMusicByName(string name)
	{
		if (!Init() && !IsMusicOn)
		{
			return;
		}
		string musicName = PATH_MUSIC + name + FORMAT_MP3;
		Bundles.Sounds.Load(new LoadWaiter<AudioClip> { sender = this, Callback = clip => 
		    {
			    // The old track is stopped and replaced first. UnloadMusic then releases the
			    // previous asset, whose path is still in _musicName, and only afterwards is the
			    // new path recorded, so the new clip is not the one unloaded.
			    _music.Stop();
			    _music.Clip = clip;
			    // The volume is reset from the flag, because a ducked or partly faded value may
			    // still be set.
			    _music.Volume = IsMusicOn ? _maxMusicVolume : 0;
			    _music.Play();
			    UnloadMusic();
			    _musicName = musicName;
		    } }, musicName, false);
	}

	/// <summary>
	/// Skips Init, so this works before Core.Game is ready. The clip comes from a bundle embedded
	/// in Resources and built with AssetBundle.CreateFromMemoryImmediate, not from Bundles.Sounds.
	/// </summary>
	public void PlayPreloaderTheme()
	{
		TextAsset asset = Resources.Load(PATH_PRELOADER_THEME) as TextAsset;
		if (asset == null)
		{
			Core.LogWarning("no internal preloader theme bundle at path: " + PATH_PRELOADER_THEME);
			return;
		}

		AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(asset.bytes);
		if (bundle == null || bundle.mainAsset == null)
		{
			Core.LogWarning("asset was not created from internal preloader theme bundle at path: " + PATH_PRELOADER_THEME);
			return;
		}

		AudioClip clip = bundle.mainAsset as AudioClip;

		if (clip == null)
		{
			Core.LogWarning("preloader clip is empty");
		}

		_music.Stop();
		_music.Clip = clip;
		_music.Volume = IsMusicOn ? _maxMusicVolume : 0;
		_music.Play();

		// Releases the previously streamed track, if any, since the preloader clip has replaced
		// it; _musicName stays empty afterwards.
		UnloadMusic();
	}

	/// <summary>
	/// Does nothing when no track is recorded. Otherwise it unloads the asset by path and clears
	/// the record, so the same asset is not unloaded twice.
	/// </summary>
	private void UnloadMusic()
	{
		if (string.IsNullOrEmpty(_musicName))
		{
			return;
		}
		Bundles.Sounds.UnloadAsset(_musicName);
		_musicName = string.Empty;
	}

    /// <summary>
    /// Returns false, and the caller plays nothing, until Core.Game exists and is ready and
    /// PanelManager.Instance exists. The first true result subscribes every handler once, and
    /// _isInited is set before the subscriptions. Nothing here unsubscribes them, so they stay
    /// attached for the singleton's lifetime.
    /// </summary>
    bool Init()
	{
        if (Core.Game == null
            || Core.Game.IsReady == false
            || PanelManager.Instance == null)
        {
            return false;
        }

        if (_isInited)
        {
            return true;
        }

        _isInited = true;


        Core.Game.ResearchManager.QueueChanged += this.ResearchQueueChangedHandler;
        Core.Game.BuildingManager.QueueChanged += this.BuildingQueueChangedHandler;
        Core.Game.BuildingManager.DestroyChanged += this.BuildingDestroyChangedHandler;
        Core.Game.UnitsManager.QueueChanged += this.UnitQueueChangedHandler;
        Core.Game.UnitsManager.RecoveryQueueChanged += this.RecoveryQueueChangedHandler;
        Core.Game.MarchManager.QueueChanged += this.MarchQueueChangedHandler;
        Core.Game.CityManager.CityChanged += this.CityChangedHandler;
        Core.Game.TaskManager.Changed += this.TaskChangeHandler;
        Core.Game.AllianceManager.AllianceChanged += AllianceChangedManager;
		Core.Game.AllianceManager.AllianceMemberChanged += AllianceMemberChangedHandler;
        ViewSwitcher.Instance.Changed += this.ViewChangedHandler;
        PanelManager.Instance.PanelOpened += this.PanelOpenedHandler;
        PanelManager.Instance.PanelClosed += this.PanelClosedHandler;
        Core.Server.Popup.Popup += this.PopupHandler;

        return true;
    }

	/// <summary>
	/// Dictionary.Add throws on a repeated key, and that would make the constructor fail, so each
	/// building type may appear only once.
	/// </summary>
	private void FillBuildingsSounds()
	{
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Castle, PALACE_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Academy, ORACLE_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.CommandCenter, ODINS_TEMPLE_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Embassy, MEAD_HALL_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Storage, SHELTER_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Watchtower, PATROL_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Wall, WALL_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Forge, SMITHY_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Market, MARKET_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Barracks, BARRACKS_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Food, STOCKYARD_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Wood, SAWMILL_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Stone, STONE_PIT_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Metal, ORE_WASHING_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Manor, MANOR_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.PalaceWarrior, WARRIORS_PALACE_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.Hospital, INFIRMARY_CLICK);
		_buildingsSoundsDictionary.Add(DictionaryInfo.BuildingType.MilitaryBlock, MILITARY_ALLIANCE);
	}

	/// <summary>
	/// When sound is off the clip is not even loaded; music, in contrast, loads and plays at zero
	/// volume.
	/// </summary>
	private void PlaySound(string path, bool fadeInOut = false)
	{
		if (!IsSoundOn)
		{
			return;
		}
		Bundles.Sounds.Load(new LoadWaiter<AudioClip> { sender = this, Callback = clip => 
		    {
			    // Each new effect stops the one already playing, so _sound plays only one effect
			    // at a time.
			    _sound.Stop();
			    _sound.Clip = clip;
			    _sound.Volume = IsSoundOn ? 1 : 0;
			    _sound.Play();

			    // The _sound.Clip check uses Unity's object truthiness, so a missing clip skips
			    // ducking. For a 2 s clip, the music holds at 0.5 for 2 s and then starts rising.
			    if (fadeInOut && IsMusicOn && _sound.Clip)
			    {
				    _music.Volume = 0.5f;
				    Helper.Wait(_sound.Clip.length, this.MusicFadeIn);
			    }
		    } }, path, false);
	}

	/// <summary>
	/// Adds 0.02 per frame and schedules itself again until the volume reaches 0.9 or music is
	/// turned off. From 0.5 that takes about 20 frames, and because the check comes before the add,
	/// the volume can end up to one step above 0.9.
	/// </summary>
	private void MusicFadeIn()
	{
		if (IsMusicOn && _music.Volume < SoundManager._maxMusicVolume)
		{
			_music.Volume += 0.02f;
			Helper.Wait1Frame(this.MusicFadeIn);
		}
	}

	/// <summary>
	/// Add, Update and Remove map to the start, acceleration and end sounds; any other update type
	/// plays nothing. The building, unit and recovery handlers below follow the same pattern.
	/// </summary>
	private void ResearchQueueChangedHandler(UpdateTypes type, List<int> researchKeys)
	{
		switch (type)
		{
			case UpdateTypes.Add:
                PlaySoundByName(RESEARCH_START);
				break;
			case UpdateTypes.Update:
				PlaySoundByName(ACCELERATION);
				break;
			case UpdateTypes.Remove:
				PlaySoundByName(RESEARCH_END);
				break;
		}
	}

	private void BuildingQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		switch (type)
		{
			case UpdateTypes.Add:
                PlaySoundByName(CONSTRUCTION_START);
				break;
			case UpdateTypes.Update:
				PlaySoundByName(ACCELERATION);
				break;
			case UpdateTypes.Remove:
				PlaySoundByName(CONSTRUCTION_END);
				break;
		}
	}
	/// <summary>
	/// For demolitions, Add reuses CONSTRUCTION_START and Remove plays CONSTRUCTION_DESTRUCTION.
	/// </summary>
	private void BuildingDestroyChangedHandler(UpdateTypes type, int id, List<int> list)
	{
		switch (type)
		{
			case UpdateTypes.Add:
				PlaySoundByName(CONSTRUCTION_START);
				break;
			case UpdateTypes.Update:
				PlaySoundByName(ACCELERATION);
				break;
			case UpdateTypes.Remove:
                PlaySoundByName(CONSTRUCTION_DESTRUCTION);
				break;
		}
	}

	private void UnitQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		switch (type)
		{
			case UpdateTypes.Add:
				PlaySoundByName(TRAINING_START);
				break;
			case UpdateTypes.Update:
				PlaySoundByName(ACCELERATION);
				break;
			case UpdateTypes.Remove:
				PlaySoundByName(TRAINING_END);
				break;
		}

	}

	/// <summary>
	/// The treatment queue plays START_TREATMENT on add and TREATMENT_COMPLETE on removal.
	/// </summary>
	private void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		switch (type)
		{
			case UpdateTypes.Add:
				PlaySoundByName(START_TREATMENT);
				break;
			case UpdateTypes.Update:
				PlaySoundByName(ACCELERATION);
				break;
			case UpdateTypes.Remove:
				PlaySoundByName(TREATMENT_COMPLETE);
				break;
		}


	}

	/// <summary>
	/// Only list[0] is read, so Add and Update expect a non-empty list. Add picks a sound by march
	/// type, and other types play nothing. Update plays TROOPS_REACHED on arrival. A returning army
	/// or espionage march starts a wait for the battle report instead of playing a sound. Remove
	/// plays nothing.
	/// </summary>
	private void MarchQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		switch (type)
		{
			case UpdateTypes.Add:
			{
				var st = DataHelper.GetMarchData(cityId, list[0]).Type;
				switch (st)
				{
					case Braredex.Vikings.Server.API.MarchType.ArmyLocation:
						PlaySoundByName(ATTACK);
						break;
					case Braredex.Vikings.Server.API.MarchType.ArmyWarriorEspionage:
						PlaySoundByName(ATTACK_ESPIONAGE);
						break;
					case Braredex.Vikings.Server.API.MarchType.TransferResource:
						PlaySoundByName(SEND_RESOURCES);
						break;
				}
				break;
			}
			case UpdateTypes.Update:
			{
				var data = DataHelper.GetMarchData(cityId, list[0]);
				if (data.Direction == Braredex.Vikings.Server.API.MarchDirection.OnPlace)
				{
					PlaySoundByName(TROOPS_REACHED);
				}

				if (data.Direction == Braredex.Vikings.Server.API.MarchDirection.Back)
				{
					if (data.Type == Braredex.Vikings.Server.API.MarchType.ArmyLocation || data.Type == Braredex.Vikings.Server.API.MarchType.ArmyWarriorEspionage)
					{
						// Starts a chain: the next mail counter change requests the reports, and
						// MailAddHandler plays the win or loss sound.
						Core.Game.MailManager.CounterChanged += this.CounterChangedHandler;
					}
				}
				break;
			}
			
		}


	}

	/// <summary>
	/// Unsubscribes first, so only the next counter change is handled. A group other than report
	/// ends the chain silently; otherwise it subscribes to MailAdd and requests report dialogs,
	/// passing 0 and the counter's Count.
	/// </summary>
	private void CounterChangedHandler(Data.MailCounterData data)
	{
		Core.Game.MailManager.CounterChanged -= this.CounterChangedHandler;

		if (data.Group != Braredex.Vikings.Server.API.MailGroup.report)
		{
			return;
		}
		Core.Server.Mail.MailAdd += this.MailAddHandler;
		Core.Server.Mail.RequestDialogs(Braredex.Vikings.Server.API.MailGroup.report, 0, data.Count);
	}

	/// <summary>
	/// Unsubscribes at once, so only one batch is handled. It looks only at the last entry, and
	/// plays a sound only if the player was the attacker and a battle is attached; results other
	/// than lost or won are silent.
	/// </summary>
	private void MailAddHandler(Data.MailReportEventData data)
	{
		Core.Server.Mail.MailAdd -= this.MailAddHandler;

		if (data == null)
		{
			return;
		}
		if (data.List == null)
		{
			return;
		}
		if (data.List.Count == 0)
		{
			return;
		}

		var last = data.List[data.List.Count - 1];
		if (!last.IsAttackerMine)
		{
			return;
		}
		if (last.Battle == null)
		{
			return;
		}
		switch (last.Battle.ResultType)
		{
			case Braredex.Vikings.Server.API.BattleResultType.AttackerLost:
                PlaySoundByName(ATTACK_FAILED);
				break;
			case Braredex.Vikings.Server.API.BattleResultType.AttackerWon:
                PlaySoundByName(ATTACK_WIN);
				break;
		}
	}

	/// <summary>
	/// A server popup names its own clip; null is skipped here.
	/// </summary>
	private void PopupHandler(PopupEventData ped)
	{
		if (ped.sound != null)
		{
			PlaySoundByName(ped.sound);
		}
	}

	/// <summary>
	/// The update type is ignored. Each id found in User.Tasks plays its status sound, and ids that
	/// are not found are skipped. Since each new effect stops the previous one, only the last sound
	/// of a batch keeps playing.
	/// </summary>
	private void TaskChangeHandler(UpdateTypes type, List<int> list)
	{
		foreach (var i in list)
		{
			if (Core.Game.User.Tasks.ContainsKey(i))
			{
				switch (Core.Game.User.Tasks[i].Status)
				{
					case Braredex.Vikings.Server.API.Dictionary.TaskStatus.Complete:
						PlaySoundByName(TASK_COMPLETE);
						break;
					case Braredex.Vikings.Server.API.Dictionary.TaskStatus.Started:
						PlaySoundByName(_isTaskSpeedUpPanelOpened ? ACCELERATION : TASK_START);
						break;
				}
			}
		}
	}

	/// <summary>
	/// Only Add plays a sound: the player who is the alliance leader hears ALLIANCE_CREATED, and
	/// any other player hears JOIN_THE_ALLIANCE. User.Alliance and its Leader are read directly
	/// here.
	/// </summary>
	private void AllianceChangedManager(UpdateTypes type)
	{
		switch (type)
		{
			case UpdateTypes.Add:
				PlaySoundByName(Core.Game.User.Alliance.Leader.Id == Core.Game.User.Id ? ALLIANCE_CREATED : JOIN_THE_ALLIANCE);
                break;
		}
	}

	private void AllianceMemberChangedHandler(Data.AllianceMemberEventData data)
	{
		
	}

	private void CityChangedHandler(int id)
	{

	}
	/// <summary>
	/// Every view switch plays the map transition sound.
	/// </summary>
	private void ViewChangedHandler()
	{
        PlaySoundByName(MAP_TRANSITION);
	}

	/// <summary>
	/// Uses exact runtime type comparison, so subclasses of these panels do not match. The checks
	/// are independent ifs.
	/// </summary>
	private void PanelOpenedHandler(DynamicControl v)
	{
		if (v.GetType() == typeof(WorldLocationDialog))
		{
			// An empty location counts as Wasteland whatever its data says; location types not
			// listed below play nothing.
			var dts = DataHelper.IsEmptyLocation(v.Data.WorldLocation) ? Braredex.Vikings.Server.API.Dictionary.LocationType.Wasteland : v.Data.WorldLocation.Data.Type;

			switch (dts)
			{
				case Braredex.Vikings.Server.API.Dictionary.LocationType.Food:
					PlaySoundByName(RESOURCE_FOOD);
					break;
				case Braredex.Vikings.Server.API.Dictionary.LocationType.Gold:
					PlaySoundByName(RESOURCE_GOLD);
					break;
				case Braredex.Vikings.Server.API.Dictionary.LocationType.Metall:
					PlaySoundByName(RESOURCE_IRON);
					break;
				case Braredex.Vikings.Server.API.Dictionary.LocationType.Silver:
					PlaySoundByName(RESOURCE_SILVER);
					break;
				case Braredex.Vikings.Server.API.Dictionary.LocationType.Stone:
					PlaySoundByName(RESOURCE_STONE);
					break;
				case Braredex.Vikings.Server.API.Dictionary.LocationType.Wood:
					PlaySoundByName(RESOURCE_WOOD);
					break;
				case Braredex.Vikings.Server.API.Dictionary.LocationType.Wasteland:
					PlaySoundByName(WASTELAND);
					break;
				case Braredex.Vikings.Server.API.Dictionary.LocationType.Castle:
					PlaySoundByName(PALACE_CLICK);
					break;
			}
		}

		if (v.GetType() == typeof(AlertDialog)
			|| v.GetType() == typeof(DeleteBuildingDialog))
		{
            PlaySoundByName(WARNING_WINDOW);
		}
		if (v.GetType() == typeof(RoulettePanel))
		{
            PlaySoundByName(ROULETTE_CLICK);
		}
		// Sets the flag only and plays no sound; PanelClosedHandler clears it.
		if (v.GetType() == typeof(TaskSpeedupPanel))
		{
			_isTaskSpeedUpPanelOpened = true;
		}
		if (v.GetType() == typeof(ResourcesShopPanel))
		{
            PlaySoundByName(ITEMS);
		}
	}

	/// <summary>
	/// Clears the flag set in PanelOpenedHandler, so started tasks go back to playing TASK_START.
	/// </summary>
	private void PanelClosedHandler(DynamicControl v)
	{
		if (v.GetType() == typeof(TaskSpeedupPanel))
		{
			_isTaskSpeedUpPanelOpened = false;
		}
	}
	#endregion Methods
}
