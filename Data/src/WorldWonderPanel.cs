/*
 * Shows a world wonder as tabs: info first, then troops only when the viewer shares an alliance
 * with the location's owner, then titles. If the panel data has no location yet, the location is
 * fetched for kingdomId and the tabs are built in the callback.
 */
using System;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldWonderPanel : CaptionPanel
{
	TabControl _tabs;

	public WorldWonderPanel()
		: base()
	{
	}

	protected override void CreateControls()
	{
		DontCleanPanel = true;
		
		base.CreateControls();

		// yet no location got
		if(Data.WorldLocation == null)
		{
			Core.Game.KingdomManager.GetWonderLocationData(Data.Get<int>("kingdomId"), ApplyLocationData);
		}
		else
		{
			PrepareTabs();
		}
	}
	
	private void ApplyLocationData(LocationData data)
	{
		// Wraps the fetched data at its own point before the tabs are built, since the tabs read
		// Data.WorldLocation.
		Data.WorldLocation = new WorldLocationData(data.Point, data, 0);
		PrepareTabs();
	}
	
	private void PrepareTabs()
	{
		Caption = Language.Locations.Name[(Int32)LocationType.WorldWonder].Value;

		_tabs = AddChild(new TabControl()) as TabControl;

		TabButton button = _tabs.AddTab(new WonderInfoTabContent(), TabButtonIcons.Info);
		button.Text = Language.PlaceOfPower_Title_Dialog.Tab_Info;
		
		if (HasMilitaryTab)
		{
			button = _tabs.AddTab(new EmbassyContent(_tabs, true), TabButtonIcons.Reinforcements);
			button.Text = Language.PlaceOfPower_Title_Dialog.Tab_Troops;

		}

		// Titles tab
		button = _tabs.AddTab(new WonderDignityContent(), TabButtonIcons.Dignities);
		button.Text = Language.PlaceOfPower_Title_Dialog.Tab_Title;

		// The titles tab is added last, so selecting the last index opens it.
		if (Data.Get<Boolean>("showDignityTab"))
		{
			_tabs.SetSelectedIndex(_tabs.TabsCount - 1, false);
		}
	}
	

	private Boolean HasMilitaryTab
	{
		get
		{
			return Data.User != null && Data.User.Alliance != null &&
				Data.WorldLocation.Data.User != null && Data.WorldLocation.Data.User.Alliance != null &&
				Data.WorldLocation.Data.User.Alliance.Id == Data.User.Alliance.Id;

		}
	}
}
