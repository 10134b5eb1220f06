/*
 * Lets the player send resources to an alliance member as support. CreateControls reads the member
 * from Data under "user" and stacks one SendResourceItem per resource in a scroll above a
 * SendResourceBlock. It also listens for city resource changes to refresh the scroll.
 * OnItemValueChangedHandler keeps the amount for each type, trims the other types when the total
 * passes the market limit, writes trimmed amounts back into the rows, and updates the block's
 * selected, tax and total figures. Sending posts all positive amounts as one support march and
 * closes the panels, or shows an alert when nothing is chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class SendResourcesPanel : CaptionPanel
{
	#region Fields

	private Scroll _scroll;
	private SendResourceBlock _bottomBlock;
	private readonly Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, SendResourceItem> _resourceItems;
	/// <summary>
	/// Latest amount per type; a type appears here only after its row has reported once, so only
	/// those types are trimmed or sent.
	/// </summary>
	private readonly Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, int> _selectedResources;
	/// <summary>
	/// Fractional parts dropped while trimming other types; they build up while the same type keeps
	/// changing and start afresh when a different type changes.
	/// </summary>
	private Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, float> _resourcesRest;
	private Braredex.Vikings.Server.API.Dictionary.ResourceType _lastChangedType;
	private Data.AllianceMemberData _allianceMemberData;

	/// <summary>
	/// Market help limit, read once at construction and truncated the same way as each row's cap.
	/// </summary>
	private readonly int _maximum;
	/// <summary>
	/// Fee rate as a fraction, e.g. a bonus sum of 30 gives 0.3.
	/// </summary>
	private readonly float _tax;
	/// <summary>
	/// Set while this panel writes SelectedNumber into the rows, so the reports those writes
	/// trigger are ignored instead of re-entering the balancing.
	/// </summary>
	private bool _dontUpdate;
	#endregion
	#region Constructors

	public SendResourcesPanel()
	{
		this._resourceItems = new Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, SendResourceItem>();
		this._selectedResources = new Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, int>();
		this._resourcesRest = new Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, float>();
		this._maximum = (int)DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, Core.Game.User.CurrentCity.Id);
		this._tax = (float)DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee, Core.Game.User.CurrentCity.Id) / 100f;
	}

	#endregion

	protected override void CreateControls()
	{
		// Must be read before the SendResourceBlock below is built, because the block reads the
		// member in its own CreateControls.
		this._allianceMemberData = Data.Get<Data.AllianceMemberData>("user");
		base.CreateControls();
		Core.Server.City.CityResourceChanged += CityResourceChangedHandler;
		var wrapper = new BackgroundControl();
		wrapper.AddChild(new VBorderSpacingControl(14));
		AddChild(wrapper);
		
		Caption = Language.Market_Dialog.Tab_ResoursesHelp;
		IsFlexibleHeight = IsFlexibleWidth = true;

		this._bottomBlock = new SendResourceBlock(this._allianceMemberData);
		this._bottomBlock.OnSendClick += this.OnSendClickHandler;

		this._scroll = new Scroll();
		wrapper.AddChild(new SpacingControl(13, 2));
		wrapper.AddChild(this._scroll);
		wrapper.AddChild(new SpacingControl(13, 7));
		wrapper.AddChild(this._bottomBlock);
		wrapper.AddChild(new SpacingControl(13, 10));

		this.AddResourceItem(Braredex.Vikings.Server.API.Dictionary.ResourceType.Food);
		this._scroll.AddChild(new SpacingControl(13, 5));

		this.AddResourceItem(Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood);
		this._scroll.AddChild(new SpacingControl(13, 5));

		this.AddResourceItem(Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone);
		this._scroll.AddChild(new SpacingControl(13, 5));

		this.AddResourceItem(Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal);
		this._scroll.AddChild(new SpacingControl(13, 5));

		this.AddResourceItem(Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver);
	}

	void CityResourceChangedHandler(Data.CityResourceEventData cityResourceEventData)
	{
		// Updates the scroll so the rows can react to the changed city stock.
		this._scroll.Update();
	}

	public override void Clean()
	{
		base.Clean();
		Core.Server.City.CityResourceChanged -= CityResourceChangedHandler;
	}

	private void AddResourceItem(Braredex.Vikings.Server.API.Dictionary.ResourceType type)
	{
		this._resourceItems[type] = new SendResourceItem(type);
		this._scroll.AddChild(this._resourceItems[type]);
		this._resourceItems[type].ResourceValueChanged += OnItemValueChangedHandler;
	}

	void OnItemValueChangedHandler(Braredex.Vikings.Server.API.Dictionary.ResourceType type, int value)
	{
		if(this._dontUpdate)
			return;

		if (this._lastChangedType != type)
		{
			this._resourcesRest = new Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, float>();
			this._lastChangedType = type;
		}

		// A single amount above the limit takes the whole limit and zeroes every other tracked
		// type; e.g. limit 5000 with 6000 food gives food 5000 and the rest 0.
		if (value > this._maximum)
		{
			value = this._maximum;
			this._selectedResources[type] = value;
			var keys = new List<Braredex.Vikings.Server.API.Dictionary.ResourceType>(this._selectedResources.Keys);
			for (var i = 0; i < keys.Count; i++)
			{
				if (keys[i] == type)
				{
					this._selectedResources[keys[i]] = value;
				}
				else
				{
					this._selectedResources[keys[i]] = 0;
				}
			}

			this._dontUpdate = true;
			foreach (var selectedResource in this._selectedResources)
			{
				this._resourceItems[selectedResource.Key].SelectedNumber = selectedResource.Value;
			}
			this._dontUpdate = false;

			this._bottomBlock.Selected = Helper.ConvertIntNumberToString(this._maximum);
			var val = (int)(this._maximum * this._tax);
			this._bottomBlock.Tax = Helper.ConvertIntNumberToString(val);
			this._bottomBlock.Total = Helper.ConvertIntNumberToString(this._maximum - val);
		}
		else
		{
			this._selectedResources[type] = value;

			var sum = 0;
			foreach (var selectedResource in this._selectedResources)
			{
				sum += selectedResource.Value;
			}

			// Trims the other types in proportion to their share. Example with limit 1000, wood
			// 300, stone 400 and food changed to 500: the sum is 1200, need 200, others 700. Wood
			// loses 85 (85.714), stone loses 114 (114.286), and the rests add up to 1.0.
			if (sum > this._maximum)
			{
				var need = (float) (sum - this._maximum);
				var otherResourcesCount = (float) (sum - value);

				var keys = new List<Braredex.Vikings.Server.API.Dictionary.ResourceType>(this._selectedResources.Keys);
				for (var i = 0; i < keys.Count; i++)
				{
					if (keys[i] != type)
					{
						var res = need * this._selectedResources[keys[i]] / otherResourcesCount;
						this._selectedResources[keys[i]] -= (int)res;
						if (this._resourcesRest.ContainsKey(keys[i]))
						{
							this._resourcesRest[keys[i]] += res - (int) res;
						}
						else
						{
							this._resourcesRest[keys[i]] = res - (int) res;
						}
					}
				}

				float restsCount = 0;
				foreach (var resourcesRest in this._resourcesRest)
				{
					restsCount += this._resourcesRest[resourcesRest.Key];
				}

				// Each pass takes one unit from the type with the largest rest until the rounded
				// rest sum is zero. In the example, wood drops to 214, and the total is
				// 214+286+500=1000.
				do
				{
					var max = new KeyValuePair<Braredex.Vikings.Server.API.Dictionary.ResourceType, float>(default(Braredex.Vikings.Server.API.Dictionary.ResourceType), 0);

					restsCount = 0;
					foreach (var resourcesRest in this._resourcesRest)
					{
						if (max.Key == default(Braredex.Vikings.Server.API.Dictionary.ResourceType))
						{
							max = resourcesRest;
						}
						else if (max.Value < resourcesRest.Value)
						{
							max = resourcesRest;
						}

						restsCount += this._resourcesRest[resourcesRest.Key];
					}

					if (Math.Round(restsCount, 4) > 0)
					{
						Debug.Log("totalRest = " + restsCount);
						this._selectedResources[max.Key]--;
						this._resourcesRest[max.Key]--;
						restsCount--;
					}
				} while (Math.Round(restsCount) > 0);

				this._dontUpdate = true;
				foreach (var selectedResource in this._selectedResources)
				{
					this._resourceItems[selectedResource.Key].SelectedNumber = selectedResource.Value;
				}
				this._dontUpdate = false;

				this._bottomBlock.Selected = Helper.ConvertIntNumberToString(this._maximum);
				// Tax is truncated to an int: a limit of 1000 at 0.3 gives tax 300 and total 700.
				var val = (int)(this._maximum * this._tax);
				this._bottomBlock.Tax = Helper.ConvertIntNumberToString(val);
				this._bottomBlock.Total = Helper.ConvertIntNumberToString(this._maximum - val);
			}
			else
			{
				// Under the limit, the figures follow the actual sum, e.g. 850 at 0.3 gives tax
				// 255 and total 595.
				this._bottomBlock.Selected = Helper.ConvertIntNumberToString(sum);
				var val = (int) (sum*this._tax);
				this._bottomBlock.Tax = Helper.ConvertIntNumberToString(val);
				this._bottomBlock.Total = Helper.ConvertIntNumberToString(sum - val);
			}
		}
	}

	/// <summary>
	/// Collects only positive amounts; with any present, one SendSupport goes from the current city
	/// to the member's location and all panels close, otherwise an alert explains that resources
	/// must be chosen.
	/// </summary>
	void OnSendClickHandler()
	{
		var selectedWares = new Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, int>();
		
		foreach (var selectedResource in this._selectedResources)
		{
			if (selectedResource.Value > 0)
			{
				selectedWares.Add(selectedResource.Key, selectedResource.Value);
			}
		}

		if (selectedWares.Count > 0)
		{
			Core.Server.March.SendSupport(
				Core.Game.User.CurrentCityId,
				this._allianceMemberData.User.Location.Point,
				selectedWares
				);

			SoundManager.Instance.PlaySoundByName("window_close");
			PanelManager.CloseAll();
		}
		else
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.ChooseResourcesThatYouWantToSend), PanelManager.Back, Language.Common.Close);
		}
	}
}
