/*
 * Builds one ranking row for a competition member, which is a player or an alliance depending on
 * the CompetitionsType passed in. Every type-dependent method switches on that type and casts the
 * member to UserCompetitionMemberData or AllianceCompetitionMemberData. CreateControls sets the
 * avatar or crest images and the text fields. Expand shows or hides the prizes for the member's
 * place, taken from the competition's winners. ShowInfoClick requests player statistics or
 * alliance info and opens the matching panel from a handler that removes itself; Clean removes
 * both subscriptions.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionRatingItemsList : ControlWithAvatar
{
	/// <summary>
	/// Must be a UserCompetitionMemberData for Competition_User and an
	/// AllianceCompetitionMemberData for Competition_Alliance, since each branch casts to that
	/// class and uses the result directly.
	/// </summary>
	private readonly CompetitionMemberData _member;

	/// <summary>
	/// The competition this row belongs to; it is used only to look up the prize list for the
	/// member's place.
	/// </summary>
	private readonly CompetitionData _competitionData;

	private readonly Braredex.Vikings.Server.API.Dictionary.CompetitionsType _type;

	/// <summary>
	/// Whether the prize rows under this row are shown; Expand flips it.
	/// </summary>
	private readonly Property<bool> _privateExpandedProperty = new Property<bool>();

	private readonly Property<string> _privateNicknameProperty = new Property<string>();

	private readonly Property<string> _privateInformationProperty = new Property<string>();

	private readonly Property<string> _privateRatingProperty = new Property<string>();

	private readonly Property<string> _privatePlaceValueProperty = new Property<string>();

	private readonly Property<bool> _privateTop3Property = new Property<bool>();

	private readonly Property<bool> _privateSelectedProperty = new Property<bool>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();

	/// <summary>
	/// Each displayed value is held in a Property object returned by its ...Property getter; the
	/// matching plain property reads and writes that object through GetValue and SetValue.
	/// </summary>
	public Property<bool> ExpandedProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateExpandedProperty;
		}
	}

	public bool Expanded
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return ExpandedProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			ExpandedProperty.SetValue(value);
		}
	}

	public Property<string> NicknameProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateNicknameProperty;
		}
	}

	public string Nickname
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return NicknameProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			NicknameProperty.SetValue(value);
		}
	}

	public Property<string> InformationProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateInformationProperty;
		}
	}

	public string Information
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return InformationProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			InformationProperty.SetValue(value);
		}
	}

	public Property<string> RatingProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateRatingProperty;
		}
	}

	public string Rating
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return RatingProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			RatingProperty.SetValue(value);
		}
	}

	public Property<string> PlaceValueProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privatePlaceValueProperty;
		}
	}

	public string PlaceValue
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return PlaceValueProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			PlaceValueProperty.SetValue(value);
		}
	}

	public Property<bool> Top3Property
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateTop3Property;
		}
	}

	public bool Top3
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return Top3Property.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			Top3Property.SetValue(value);
		}
	}

	public Property<bool> SelectedProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateSelectedProperty;
		}
	}

	public bool Selected
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return SelectedProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			SelectedProperty.SetValue(value);
		}
	}

	public Property<bool> ClickEffectEnableProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public Property<Texture2D> FormTextureProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateFormTextureProperty;
		}
	}

	public Texture2D FormTexture
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return FormTextureProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			FormTextureProperty.SetValue(value);
		}
	}

	public Property<Texture2D> IconTextureProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateIconTextureProperty;
		}
	}

	public Texture2D IconTexture
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return IconTextureProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			IconTextureProperty.SetValue(value);
		}
	}

	public CompetitionRatingItemsList(CompetitionMemberData member, CompetitionData competitionData, Braredex.Vikings.Server.API.Dictionary.CompetitionsType type)
		: base("Competitions/CompetitionRatingItemsList")
	{
		_member = member;
		_competitionData = competitionData;
		_type = type;
	}

	public void Expand()
	{
		// The flag is toggled before rebuilding, so UpdateElements sees the new state: expanding
		// adds the prize rows and collapsing removes the children.
		Expanded = !Expanded;
		UpdateElements();
	}

	public void ShowInfoClick()
	{
		switch (_type)
		{
		case Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Competition_User:
		{
			UserCompetitionMemberData userCompetitionMemberData = _member as UserCompetitionMemberData;
			// A player whose User is missing is skipped, so the click does nothing.
			if (userCompetitionMemberData.User != null)
			{
				Core.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
				Core.Game.EnemyManager.RequestStatistic(userCompetitionMemberData.User.Id);
			}
			break;
		}
		case Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Competition_Alliance:
		{
			AllianceCompetitionMemberData allianceCompetitionMemberData = _member as AllianceCompetitionMemberData;
			// Removing the handler before adding it keeps exactly one subscription, even if the
			// row is clicked again before the first reply arrives.
			Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
			Core.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
			Core.Game.AllianceManager.GetAllianceInfo(allianceCompetitionMemberData.Alliance.Id);
			break;
		}
		}
	}

	private void EnemyAllianceInfoHandler(AllianceData alliance)
	{
		// One-shot: the handler removes itself, then opens the alliance panel with both the
		// alliance id and the alliance data.
		Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
		PanelData panelData = new PanelData();
		panelData.Set("allianceId", alliance.Id);
		panelData.Set("alliance", alliance);
		PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelData);
		SoundManager.Instance.PlaySoundByName("alliance");
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	protected override Transform ContentTransform
	{
		get
		{
			// Points at the view's "childs" node; PreferableSize measures this node.
			return Instance.transform.Find("childs");
		}
	}

	public override Point PreferableSize
	{
		get
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			// The row height is the rounded height of the "childs" bounds plus 90. For example,
			// bounds 120.4 high give 210, so the height changes as Expand adds or removes prize
			// rows.
			return new Point(0, Mathf.RoundToInt(bounds.size.y) + 90);
		}
	}

	public override void Clean()
	{
		base.Clean();
		// Both handlers are removed, because either request may still be pending when the row is
		// cleaned.
		Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddAvatar();
		AddInfo();
	}

	private void AddAvatar()
	{
		switch (_type)
		{
		case Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Competition_User:
		{
			UserCompetitionMemberData userCompetitionMemberData = _member as UserCompetitionMemberData;
			InitAvatar(userCompetitionMemberData.User.Photo);
			break;
		}
		case Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Competition_Alliance:
		{
			AllianceCompetitionMemberData allianceCompetitionMemberData = _member as AllianceCompetitionMemberData;
			// The crest string must have exactly four ';'-separated parts; any other count leaves
			// both crest images unset.
			string[] gerbParts = allianceCompetitionMemberData.Alliance.Gerb.Split(';');
			if (gerbParts.Length != 4)
			{
				break;
			}
			// The parts are read in the order icon, form, color, extra; the extra part only has to
			// be non-empty and is not used after that.
			string iconIndex = gerbParts[0];
			string formIndex = gerbParts[1];
			string colorIndex = gerbParts[2];
			string extraPart = gerbParts[3];
			// All four parts must be non-empty. A part that is not a number makes Convert.ToInt32
			// throw a FormatException.
			if (iconIndex.Length > 0 && formIndex.Length > 0 && colorIndex.Length > 0 && extraPart.Length > 0)
			{
				// Each stored index is one less than its dictionary key. For "3;1;5;x" the icon is
				// key 4, the color is key 6, and the form is key 2 within that color's forms.
				string iconAssetId = Core.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(iconIndex) + 1].AssetId;
				SetImage(IconTextureProperty, iconAssetId);
				CrestColor crestColor = Core.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(colorIndex) + 1];
				// The form is looked up inside the chosen color, so the same form index can give a
				// different asset for each color.
				string formAssetId = crestColor.Forms[Convert.ToInt32(formIndex) + 1].AssetId;
				SetImage(FormTextureProperty, formAssetId);
			}
			break;
		}
		}
	}

	private void AddInfo()
	{
		string kingdomName = string.Empty;
		string nickname = string.Empty;
		switch (_type)
		{
		case Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Competition_User:
		{
			UserCompetitionMemberData userCompetitionMemberData = _member as UserCompetitionMemberData;
			// The kingdom name comes from the kingdom list keyed by the location's Z coordinate;
			// when that id is unknown, the location's own name is used.
			kingdomName = ((!Core.Game.KingdomManager.KingdomsById.ContainsKey(userCompetitionMemberData.User.Location.Point.Z)) ? userCompetitionMemberData.User.Location.Name : Core.Game.KingdomManager.KingdomsById[userCompetitionMemberData.User.Location.Point.Z].Name);
			// The name gets the prefix "[tag] " only when the player has an alliance with a
			// non-empty tag; for example, tag ABC and name Name give "[ABC] Name".
			nickname = ((userCompetitionMemberData.User.Alliance == null || !(userCompetitionMemberData.User.Alliance.Tag != string.Empty)) ? userCompetitionMemberData.User.Name : ("[" + userCompetitionMemberData.User.Alliance.Tag + "] " + userCompetitionMemberData.User.Name));
			Selected = userCompetitionMemberData.User.Id == Core.Game.User.Id;
			break;
		}
		case Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Competition_Alliance:
		{
			AllianceCompetitionMemberData allianceCompetitionMemberData = _member as AllianceCompetitionMemberData;
			// An alliance without a Leader keeps an empty kingdom name; otherwise the leader's
			// location is resolved the same way as a player's.
			if (allianceCompetitionMemberData.Alliance.Leader != null)
			{
				kingdomName = ((!Core.Game.KingdomManager.KingdomsById.ContainsKey(allianceCompetitionMemberData.Alliance.Leader.Location.Point.Z)) ? allianceCompetitionMemberData.Alliance.Leader.Location.Name : Core.Game.KingdomManager.KingdomsById[allianceCompetitionMemberData.Alliance.Leader.Location.Point.Z].Name);
			}
			nickname = "[" + allianceCompetitionMemberData.Alliance.Tag + "] " + allianceCompetitionMemberData.Alliance.Name;
			// The row is highlighted when the current user belongs to this alliance; a user with
			// no alliance never matches.
			Selected = Core.Game.User.Alliance != null && Core.Game.User.Alliance.Id == allianceCompetitionMemberData.Alliance.Id;
			break;
		}
		}
		// The label and the kingdom name are each wrapped in NGUI color tags and closed with [-].
		Information = "[553615]" + Language.DailyCompetitions_Dialog.KingdomN + "[-] [8E0802]" + kingdomName + "[-]";
		Nickname = nickname;
		Rating = Helper.FormatNumberWithSeparator(_member.Points, 0);
		PlaceValue = _member.Place.ToString();
		// Places 1 to 3 get the top-three flag; the place itself is also shown as plain text.
		Top3 = _member.Place <= 3;
	}

	private void UpdateElements()
	{
		// Collapsing removes the child controls, and with them the prize rows added below.
		if (!Expanded)
		{
			CleanChilds();
		}
		else
		{
			// The winners list is indexed by place, so place N reads entry N-1: place 2 uses
			// winners[1]. An empty list, or a place beyond the end of the list, logs a warning and
			// returns before any layout update.
			List<CompetitionWinnerData> winners = _competitionData.WinnersSortedByPlaces();
			if (winners.Count == 0)
			{
				Core.LogWarning("places count is 0");
				return;
			}
			else if (winners.Count < _member.Place)
			{
				Core.LogWarning("places count is " + winners.Count + " member place is " + _member.Place);
				return;
			}
			else
			{
				ArrayData<PresentData> presents = winners[_member.Place - 1].Presents;
				// A place with no presents adds nothing and also skips the layout update.
				if (presents == null)
				{
					return;
				}
				for (int i = 0; i < presents.Count; i++)
				{
					CompetitionRatingItem child = new CompetitionRatingItem(presents[i]);
					AddChild(child);
				}
			}
		}
		// The row is updated first and then its parent, so the parent lays out again around the
		// row's new size.
		Update();
		Parent.Update();
	}

	private void UserStatisticReceivedHandler(UserStatistic user)
	{
		// One-shot like the alliance handler: it removes itself, then opens the enemy player panel
		// with the statistic.
		Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		PanelData panelData = new PanelData();
		panelData.Set("user", user);
		PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), panelData);
	}
}
