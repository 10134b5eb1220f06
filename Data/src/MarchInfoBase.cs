/*
 * Base for march rows and panels: it holds data-bound properties for images, description text,
 * progress bar and buttons, and fills them from the march. The constructor picks the left image
 * from the current city's castle level and the right image from the target. It does that only when
 * the check on value 3 allows, otherwise it flags the right side as unknown. CreateControls
 * subscribes to enemy statistics and runs UpdateData, which sets buttons, progress bar and
 * description in that order. FrameUpdate refreshes the remaining-time text every frame, and Clean
 * removes the statistics subscription. The description builders wrap text and names in colour
 * tags, and subclasses can override any of them.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class MarchInfoBase : MarchControl
{
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	private readonly Property<string> _privateCaptionSpriteProperty = new Property<string>();
	public Property<string> CaptionSpriteProperty { get { return _privateCaptionSpriteProperty; } }
	public string CaptionSprite
	{
		get { return CaptionSpriteProperty.GetValue(); }
		set { CaptionSpriteProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateEnemyLevelVisibleProperty = new Property<bool>();
	public Property<bool> EnemyLevelVisibleProperty { get { return _privateEnemyLevelVisibleProperty; } }
	public bool EnemyLevelVisible
	{
		get { return EnemyLevelVisibleProperty.GetValue(); }
		set { EnemyLevelVisibleProperty.SetValue(value); }
	}

	private readonly Property<int> _privateEnemyLevelProperty = new Property<int>();
	public Property<int> EnemyLevelProperty { get { return _privateEnemyLevelProperty; } }
	public int EnemyLevel
	{
		get { return EnemyLevelProperty.GetValue(); }
		set { EnemyLevelProperty.SetValue(value); }
	}

	private readonly Property<float> _privateProgressValueProperty = new Property<float>();
	public Property<float> ProgressValueProperty { get { return _privateProgressValueProperty; } }
	public float ProgressValue
	{
		get { return ProgressValueProperty.GetValue(); }
		set { ProgressValueProperty.SetValue(value); }
	}

	private readonly Property<string> _privateProgressStringProperty = new Property<string>();
	public Property<string> ProgressStringProperty { get { return _privateProgressStringProperty; } }
	public string ProgressString
	{
		get { return ProgressStringProperty.GetValue(); }
		set { ProgressStringProperty.SetValue(value); }
	}

	private readonly Property<string> _privateProgressSpriteProperty = new Property<string>();
	public Property<string> ProgressSpriteProperty { get { return _privateProgressSpriteProperty; } }
	public string ProgressSprite
	{
		get { return ProgressSpriteProperty.GetValue(); }
		set { ProgressSpriteProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateCancelVisibleProperty = new Property<bool>();
	public Property<bool> CancelVisibleProperty { get { return _privateCancelVisibleProperty; } }
	public bool CancelVisible
	{
		get { return CancelVisibleProperty.GetValue(); }
		set { CancelVisibleProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateSpeedupVisibleProperty = new Property<bool>();
	public Property<bool> SpeedupVisibleProperty { get { return _privateSpeedupVisibleProperty; } }
	public bool SpeedupVisible
	{
		get { return SpeedupVisibleProperty.GetValue(); }
		set { SpeedupVisibleProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateLeftUnknownVisibleProperty = new Property<bool>();
	public Property<bool> LeftUnknownVisibleProperty { get { return _privateLeftUnknownVisibleProperty; } }
	public bool LeftUnknownVisible
	{
		get { return LeftUnknownVisibleProperty.GetValue(); }
		set { LeftUnknownVisibleProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateRightUnknownVisibleProperty = new Property<bool>();
	public Property<bool> RightUnknownVisibleProperty { get { return _privateRightUnknownVisibleProperty; } }
	public bool RightUnknownVisible
	{
		get { return RightUnknownVisibleProperty.GetValue(); }
		set { RightUnknownVisibleProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privateImageLeftProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageLeftProperty { get { return _privateImageLeftProperty; } }
	public Texture2D ImageLeft
	{
		get { return ImageLeftProperty.GetValue(); }
		set { ImageLeftProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privateImageRightProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageRightProperty { get { return _privateImageRightProperty; } }
	public Texture2D ImageRight
	{
		get { return ImageRightProperty.GetValue(); }
		set { ImageRightProperty.SetValue(value); }
	}

	private readonly Property<Vector3> _privateProgressSliderPositionProperty = new Property<Vector3>();
	public Property<Vector3> ProgressSliderPositionProperty { get { return _privateProgressSliderPositionProperty; } }
	public Vector3 ProgressSliderPosition
	{
		get { return ProgressSliderPositionProperty.GetValue(); }
		set { ProgressSliderPositionProperty.SetValue(value); }
	}

	private readonly Property<Vector3> _privateProgressSliderScaleProperty = new Property<Vector3>();
	public Property<Vector3> ProgressSliderScaleProperty { get { return _privateProgressSliderScaleProperty; } }
	public Vector3 ProgressSliderScale
	{
		get { return ProgressSliderScaleProperty.GetValue(); }
		set { ProgressSliderScaleProperty.SetValue(value); }
	}

	/// <summary>
	/// Backing field for ProgressLeftToRight; it starts false, so the bar is mirrored until
	/// UpdateProgressState sets a direction.
	/// </summary>
	private bool _progressLeftToRight = false;

	/// <summary>
	/// Hex colours written into the [RRGGBB]...[-] tags that GetDescriptionText and the name
	/// helpers produce.
	/// </summary>
	protected string _descriptionColor = "553615"; // #as_outlined_button_text_strategy
	protected string _locationNameColor = "8D0802"; // #as_wall_of_fame_text

	protected MarchInfoBase(Data.MarchBaseData march, string prefabName) : base(march, prefabName)
	{
		LeftUnknownVisible = false;

		// The left image always shows a settlement icon for the current city's castle level,
		// whatever the march.
		SetImage(ImageLeftProperty, DataHelper.GetLocationIconPath(LocationType.Settlement, Core.Game.User.CurrentCity.Castle.Level));

		// If the check on value 3 fails, the right side is flagged unknown and the constructor
		// returns without setting ImageRight.
		RightUnknownVisible = !DataHelper.CanShowMarchValue(march, 3);

		if(RightUnknownVisible)
			return;

		switch(march.Location.Type)
		{
		case LocationType.Settlement:
			// Settlement targets show the target user's photo, falling back to a built-in avatar
			// path when the photo is null or empty.
			string url = march.User.Photo;

			if(String.IsNullOrEmpty(url))
				url = "GUI/Avatars/avatar_0";

			// Any path containing "http" is fetched through Helper.GetUserFBAvatar into
			// ImageRightProperty; anything else is loaded as a Unity resource.
			if(url.IndexOf("http") >= 0)
				Helper.GetUserFBAvatar(url, ImageRightProperty, null);
			else
				ImageRight = Resources.Load<Texture2D>(url);

			break;
		case LocationType.Wonder:
			SetImage(ImageRightProperty, DataHelper.GetWonderByKingdom(march.Location.KingdomId).EmailIconSmall);
			break;
		default:
			// Other location types use an icon chosen by type and level.
			SetImage(ImageRightProperty, DataHelper.GetLocationIconPath(march.Location.Type, march.Location.Level));
			break;
		}
	}

	public void CancelClick()
	{
		MarchManager.CancelMarch(March); // отзываем поход
	}

	public void SpeedupClick()
	{
		PanelManager.ShowMarchSpeedup(Data.CityId, March.Key);
	}

	protected bool ProgressLeftToRight
	{
		get { return _progressLeftToRight; }
		set
		{
			_progressLeftToRight = value;
			// Scale x of 1 or -1 mirrors the slider horizontally.
			ProgressSliderScale = new Vector3(_progressLeftToRight ? 1 : -1, 1, 1);

			var p = ProgressSliderPosition;
			// Position x keeps its size but flips sign: negative when left to right, positive
			// otherwise. For example, x 35 becomes -35 for left to right and 35 the other way, so
			// repeated sets give the same result.
			ProgressSliderPosition = new Vector3(Mathf.Abs(p.x) * (_progressLeftToRight ? -1 : 1), p.y, p.z);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// The subscription made here is removed in Clean; every instance between the two opens the
		// enemy panel on each statistic received.
		Core.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;

		UpdateData();
	}

	private void EnemyManager_StatisticReceived(Data.UserStatistic v)
	{
		var data = new PanelData();
		// The statistic is passed under the key "user" for the opened panel.
		data.Set("user", v); // ключевое слово - user, тк оно зарезервировано в слое UI

		PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data, -1f);
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, int key)
	{
		// Only updates refresh the row here; removals are left to the subclasses.
		if(type == UpdateTypes.Update)
			UpdateData();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();

		UpdateTime();
	}

	protected virtual void UpdateTime()
	{
		if(IsPanelCleaning)
			return;

		// Time is shown only when the check on value 5 allows. The bar value is one minus
		// RemainingTime over TotalTime, the part of the trip already done.
		if(DataHelper.CanShowMarchValue(MarchBase, 5))
		{
			ProgressString = Helper.SecondsToString(MarchBase.RemainingTime, " ");
			ProgressValue = 1 - MarchBase.RemainingTime / MarchBase.TotalTime;
		}
		else
		{
			ProgressString = Language.CommandCenter_MarchMoreDetailed_Screen.Unknown;
			// With time hidden, the text reads unknown and the bar is full.
			ProgressValue = 1;
		}
	}

	protected virtual void UpdateData()
	{
		// Cleaning panels skip the refresh, so nothing is written to bound properties during
		// teardown.
		if(IsPanelCleaning)
			return;

		UpdateButtonState();
		UpdateProgressState();
		UpdateDescription();
	}

	protected virtual void UpdateButtonState()
	{
		// With no March, both buttons are hidden whatever MarchBase holds.
		if(March != null)
		{
			if(!March.IsAssault)
			{
				// Non-assault own marches can be sped up while outbound or returning, and
				// cancelled unless already returning.
				SpeedupVisible = IsMyMarch && (MarchBase.Direction == MarchDirection.To || MarchBase.Direction == MarchDirection.Save); // если поход не штурм
				CancelVisible = IsMyMarch && MarchBase.Direction != MarchDirection.Save;
			}
			else
			{
				// The assault is looked up by March.AssaultId in the current city's assault
				// collection, not in the march's own city.
				var expCity = Core.Game.User.GetCity(Core.Game.User.CurrentCityId);
				var expAssault = expCity.Assault[March.AssaultId];

				var isMyCity = expAssault.UserCreator.Id == Core.Game.User.Id;

				// Speedup for an assault march needs it to be own, created by the current user or
				// of type reinforce_shared, and outbound or returning.
				SpeedupVisible = IsMyMarch && (isMyCity || MarchBase.Type == MarchType.reinforce_shared) && // обходим проблему с приходом множества маршей штурма чужм игрокам
								 (MarchBase.Direction == MarchDirection.To || MarchBase.Direction == MarchDirection.Save); // если поход штурм

				// Cancel for an assault march is offered only for own reinforce_shared marches
				// that are not returning.
				CancelVisible = IsMyMarch && MarchBase.Type == MarchType.reinforce_shared && MarchBase.Direction != MarchDirection.Save; // если поход штурм
			}
		}
		else
		{
			SpeedupVisible = false;
			CancelVisible = false;
		}
	}

	private void UpdateProgressState()
	{
		// Needs a live Instance; a cleaning panel or missing instance leaves the bar unchanged.
		if(IsPanelCleaning || !Instance)
			return;

		// The first AnimatedProgressBar found, including inactive ones, only gates the method;
		// with none found, direction and sprite are not set either.
		var progressBars = Instance.GetComponentsInChildren<AnimatedProgressBar>(true);

		if(progressBars == null || progressBars.Length == 0)
			return;

		var progress = progressBars[0];

		if(!progress)
			return;

		// The direction is set one frame later, so ProgressSliderPosition is read and flipped only
		// after that frame.
		Helper.Wait1Frame(() =>
			{
				ProgressLeftToRight = IsMyMarch && March.Direction != MarchDirection.Save; // свой поход не на возврате отображаем слева направо, иначе наоборот
			}, null);

		var marchType = MarchBase.Type;

		// Types not listed leave ProgressSprite as it was.
		switch (marchType)
		{
		case Braredex.Vikings.Server.API.MarchType.assault_id:
		case Braredex.Vikings.Server.API.MarchType.assault_private:
		case Braredex.Vikings.Server.API.MarchType.assault_shared:
			ProgressSprite = "red"; break;
		case Braredex.Vikings.Server.API.MarchType.reinforce_id:
		case Braredex.Vikings.Server.API.MarchType.reinforce_shared:
			ProgressSprite = "blue"; break;
		case Braredex.Vikings.Server.API.MarchType.spy_id:
			ProgressSprite = "violette"; break;
		case Braredex.Vikings.Server.API.MarchType.support_id:
			ProgressSprite = "green"; break;
		}
	}

	public override void Clean()
	{
		Core.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
		
		base.Clean();
	}

	protected virtual void UpdateDescription()
	{
		// The enemy level is always hidden here; only its value is set from the target location's
		// level.
		EnemyLevelVisible = false;
		EnemyLevel = MarchBase.Location.Level;

		switch (MarchBase.Type)
		{
		case Braredex.Vikings.Server.API.MarchType.assault_id:
		case Braredex.Vikings.Server.API.MarchType.assault_private:
		case Braredex.Vikings.Server.API.MarchType.assault_shared:
			// Assault types split on MarchBase.IsAssault into the assault-creator text or the
			// plain attack text, but both get the same caption icon.
			if(MarchBase.IsAssault)
			{
				Description = GetAssaultCreatorDescription();
				CaptionSprite = IsMyMarch ? "icon_67_uspeshnaja_atack" : "icon_25_atack";
			}
			else
			{
				Description = GetAttackDescription();
				CaptionSprite = IsMyMarch ? "icon_67_uspeshnaja_atack" : "icon_25_atack";
			}
			break;
		case Braredex.Vikings.Server.API.MarchType.reinforce_id:
		case Braredex.Vikings.Server.API.MarchType.reinforce_shared:
			Description = GetReinforceDescription();
			// Only an own reinforcement that is returning gets the different icon; foreign or
			// outbound ones share the default.
			CaptionSprite = IsMyMarch && MarchBase.Direction == MarchDirection.Save ? "icon_68_podkreplenia_bezuspeshnie" : "icon_06_max_number_of_reinforcements";
			break;
		case Braredex.Vikings.Server.API.MarchType.spy_id:
			Description = GetSpyDescription();
			CaptionSprite = "icon_70_spy_uspeshnij";
			break;
		case Braredex.Vikings.Server.API.MarchType.support_id:
			Description = GetSupportDescription();
			CaptionSprite = "icon_66_sbor_resoursec";
			break;
		}
	}

	protected virtual string GetAssaultCreatorDescription()
	{
		// For a foreign march the text names the attacker only when the check on value 3 allows;
		// otherwise it is a generic attacked message.
		if(!IsMyMarch)
		{
			if(!DataHelper.CanShowMarchValue(MarchBase, 3))
				return GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouBeenAttacked);
			
			return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.YouAreAttackedByPlayer),
				GetOtherUserName()); // напали на деревню игрока %s
		}

		// isLoc is true only for Settlement targets; these get the player's name, while other
		// targets get the location name.
		bool isLoc = MarchBase.Location.Type == LocationType.Settlement;

		switch(MarchBase.Direction)
		{
		case MarchDirection.To:
		case MarchDirection.Seek:
			if(isLoc)
				return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.OnslaughtOnTownOfJarlN),
					GetOtherUserName()); // eng: starting an onslaught on player %s city, rus: вы начали штурм деревни игрока %s

			return string.Format(GetDescriptionText("@Штурм локации {0}@"),
				GetOtherLocationName()); // eng: starting an onslaught on location %s, rus: вы начали штурм локации %s
		// In the Fight direction the text always uses the location name, even for a settlement.
		case MarchDirection.Fight:
			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress),
				GetOtherLocationName()); // eng: In location %s the production of resources is in progress, rus: В локации %s производится добыча ресурсов
		case MarchDirection.Save:
			if(isLoc)
				return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.TroopReturnsFromCityOfPlayer),
					GetOtherUserName()); // eng: Troop returns from city of player %s, rus: Отряд возвращается из города игрока %s

			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN),
				GetOtherLocationName()); // rus: Отряд возвращается из локации %s, eng: Troop returns from location %s
		}
		
		return "TODO~GetAssaultCreatorDescription";
	}

	protected virtual string GetAttackDescription()
	{
		if(!IsMyMarch)
		{
			if(!DataHelper.CanShowMarchValue(MarchBase, 3))
				return GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouBeenAttacked);
			
			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAreAttackedByJarlN),
				GetOtherUserName()); // eng: You are attacked by player %s, rus: На вас напал игрок %s
		}

		// Same choice as in the assault-creator text: settlement targets name the player, others
		// name the location.
		bool isLoc = MarchBase.Location.Type == LocationType.Settlement;

		switch(MarchBase.Direction)
		{
		case MarchDirection.To:
		case MarchDirection.Seek:
			if(isLoc)
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackCityOfJarlN),
					GetOtherUserName()); // eng: You attack golg city of player %s, rus: Вы атакуете деревню игрока %s

			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN),
				GetOtherLocationName()); // eng: You attack location %s, rus: Вы атакуете локацию %s
		case MarchDirection.Fight:
			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress),
				GetOtherLocationName()); // eng: In location %s the production of resources is in progress, rus: В локации %s производится добыча ресурсов
		case MarchDirection.Save:
			if(isLoc)
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN),
					GetOtherUserName()); // eng: Troop returns from city of player %s, rus: Отряд возвращается из деревни игрока %s

			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN),
				GetOtherLocationName()); // rus: Отряд возвращается из локации %s, eng: Troop returns from location %s
		}

		return "TODO~GetAttackDescription";
	}

	protected virtual string GetReinforceDescription()
	{
		// Outbound text depends on ownership, but the returning text is the same for own and
		// foreign marches.
		switch(MarchBase.Direction)
		{
		case MarchDirection.To:
		case MarchDirection.Seek:
			if(IsMyMarch)
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentReinforcementsToJarlN),
					GetOtherUserName()); // eng: You sent reinforcements to city of player %s, rus: Вы отправили подкрепление в деревню игрока %s

			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentYouReinforcement),
				GetOtherUserName()); // eng: Player %s sent you reinforcements, rus: Игрок %s отправил вам подкрепление
		case MarchDirection.Save:
			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN),
				GetOtherUserName()); // eng: Troop returns from city of player %s, rus: Отряд возвращается из деревни игрока %s
		}
		
		return "TODO~GetReinforceDescription";
	}

	protected virtual string GetSpyDescription()
	{
		switch(MarchBase.Direction)
		{
		case MarchDirection.To:
		case MarchDirection.Seek:
		// Fight counts as outbound for spies and gets the sending text.
		case MarchDirection.Fight:
			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentEspionageIntoCityJarlN),
				GetOtherUserName()); // eng: You sent espionage into player %s city, rus: Вы отправили шпионов в деревню игрока %s
		case MarchDirection.Save:
			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN),
				GetOtherUserName()); // eng: Troop returns from city of player %s, rus: Отряд возвращается из деревни игрока %s
		}
		
		return "TODO~GetSpyDescription";
	}

	protected virtual string GetSupportDescription()
	{
		switch(MarchBase.Direction)
		{
		case MarchDirection.To:
		case MarchDirection.Seek:
			// Only the own outbound text takes two arguments: the user name, then the location
			// name.
			if(IsMyMarch)
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentResourcesToJarlNInCityN),
					GetOtherUserName(), GetOtherLocationName()); // eng: You sent resources to player %s in city %s, rus: Вы отправили ресурсы игроку %s в деревню %s

			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentYouResources),
				GetOtherUserName()); // eng: Player %s sent you resources, rus: Игрок %s отправил вам ресурсы
		case MarchDirection.Save:
			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN),
				GetOtherUserName()); // eng: Troop returns from city of player %s, rus: Отряд возвращается из деревни игрока %s
		}
		
		return "TODO~GetSupportDescription";
	}

	protected string GetDescriptionText(string str)
	{
		// Example: with the default colour, "x" becomes "[553615]x[-]".
		return string.Format("[{0}]{1}[-]", _descriptionColor, str);
	}

	protected string GetMyName()
	{
		// Names are coloured with _locationNameColor and wrapped in [b]...[/b] bold tags.
		return string.Format("[{0}][b]{1}[/b][-]", _locationNameColor, Core.Game.User.Name);
	}

	protected string GetOtherUserName()
	{
		return string.Format("[{0}][b]{1}[/b][-]", _locationNameColor, DataHelper.GetUserName(MarchBase.User));
	}

	protected string GetMyLocationName()
	{
		return string.Format("[{0}][b]{1}[/b][-]", _locationNameColor, Data.City.Name);
	}

	protected string GetOtherLocationName()
	{
		// For settlements the name is the location name, else the user's name when a user exists.
		var isLoc = MarchBase.Location.Type == LocationType.Settlement;
		string n = null;

		if(isLoc)
		{
			if(!String.IsNullOrEmpty(MarchBase.Location.Name))
				n = MarchBase.Location.Name;
			else if(MarchBase.User != null)
				n = DataHelper.GetUserName(MarchBase.User);
		}

		// When neither gives a name, or the target is not a settlement, the localized name for the
		// location type is used, indexed by the enum's integer value.
		if(String.IsNullOrEmpty(n))
			n = Language.Locations.Name[(int)MarchBase.Location.Type].Value;

		return string.Format("[{0}][b]{1}[/b][-]", _locationNameColor, n);
	}
}
