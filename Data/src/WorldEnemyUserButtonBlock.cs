/*
 * Drives the three-button action bar (plus a dignity button) shown for a world location owned by
 * another player, choosing each action from whether the owner is in the player's alliance. The
 * left button sends reinforcements or an assault. The right button either sends resources to an
 * alliance member or sends a spy march. The center button opens the siege start-time panel, or a
 * requirements dialog when the conditions are not met. Alliance info and wonder state arrive
 * asynchronously through server events; each handler detaches itself on the first reply, and Clean
 * also detaches the wonder handler.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;

public class WorldEnemyUserButtonBlock : ThreeButtonBlock
{
    /// <summary>
    /// Member list from the latest matching AllianceInfo reply, sorted by user name ignoring case;
    /// it is filled only by AllianceInfoHandler and read only by OpenSendResourcesPanel.
    /// </summary>
    private List<AllianceMemberData> _members;
    /// <summary>
    /// Stays null until the wonder state reply arrives; while null, the dignity button is disabled
    /// and HasDignityMechanics is false.
    /// </summary>
    private WonderStateData _wonderState;

    public WorldEnemyUserButtonBlock():base(null)
    {

    }

    /// <summary>
    /// Does nothing while a server command is pending or a panel is opening; otherwise the march
    /// type follows alliance membership: reinforcements for an ally's location, assault for anyone
    /// else's.
    /// </summary>
    public override void LeftClick()
    {
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening) return;

        if (!MarchManager.CanAttackCity(Data.WorldLocation.Data)) return;
        if (!MarchManager.CanSendMarch(Data.CityId, true, false)) return;


        PanelManager.ShowWorldSendUnitsPanel(Data.WorldLocation, DataHelper.IsAllianceMember(Data.WorldLocation) ? Braredex.Vikings.Server.API.MarchType.MARCH_TYPE_REINFORCEMENTS : Braredex.Vikings.Server.API.MarchType.MARCH_TYPE_ASSAULT);

    }

    public override void RightClick()
    {
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening) return;

        var isAllyCity = DataHelper.IsAllianceMember(Data.WorldLocation);

        // Alliance cities skip the attackability check because the action is help, not hostility;
        // the third CanSendMarch argument is true only for the spy case.
        if (!isAllyCity && !MarchManager.CanAttackCity(Data.WorldLocation.Data)) return;
        if (!MarchManager.CanSendMarch(Data.CityId, false, !isAllyCity)) return;

        if (isAllyCity)
        {
            // Sending resources needs a Market in the current city; with none, an alert names the
            // required building and the click ends.
            List<BuildingData> list = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Market, Core.Game.User.CurrentCityId);

            if (list.Count == 0)
            {
                string description = string.Format(Language.Message.ToPerformThisActionYouHaveToConstructBuildingN, Language.Buildings.Name[DataHelper.GetBuildingInfo(DictionaryInfo.BuildingType.Market, Braredex.Vikings.Server.API.Dictionary.CityType.CITY_TYPE_MY_CITY).Id]);
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    description,
                    PanelManager.Back,
                    Language.Common.Close,
                    null,
                    null,
                    true);
                return;
            }

            // Subscribed before the request is issued; AllianceInfoHandler removes itself when the
            // first reply comes in.
            Core.Server.Alliance.AllianceInfo += AllianceInfoHandler;
            Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);
        }
        else
        {
            PanelManager.ShowWorldSendUnitsPanel(Data.WorldLocation, Braredex.Vikings.Server.API.MarchType.MARCH_TYPE_SPY);
        }


    }

    /// <summary>
    /// Unlike the other clicks this does not check for a pending server command, and it also stops
    /// when this city already has an assault-creator march.
    /// </summary>
    public override void CenterClick()
    {
        if (PanelManager.Instance.IsPanelOpening) return;

        if(!MarchManager.CanAttackCity(Data.WorldLocation.Data)) return;
        if (!MarchManager.CanSendMarch(Data.CityId, true, false)) return;
        if (MarchManager.IsAssaultCreatorMarchExist(Data.CityId)) return;

        var militaryblock = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, Core.Game.User.CurrentCityId);
        var alliance = Core.Game.User.Alliance;

        // True for a non-teleport target whose owner's city level is above 14, so level 15
        // qualifies and level 14 does not.
        var attackedLevel1 = Data.WorldLocation.Data.Type != Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_TELEPORT && Data.WorldLocation.Data.User.CityLevel > 14;
        // True only when the owner exists and belongs to an alliance with a non-empty name.
        var hasAlly = GetLocationAlliance() != null && GetLocationAlliance().Name != string.Empty;

        // These flags only test presence: a military block exists in the current city, and the
        // player belongs to an alliance.
        var mbLevel = militaryblock!=null;
        var allyLevel = alliance!=null;

        // The siege panel opens only when both presence flags hold and the target is a teleport, a
        // city above level 14, or an alliance member's; otherwise all four flags go to the
        // requirements dialog so it can show which ones failed.
        if (mbLevel && allyLevel)
        {
            if (Data.WorldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_TELEPORT || attackedLevel1 || hasAlly)
            {
                var panelData = new PanelData();
                panelData.CityId = Core.Game.User.CurrentCityId;
                panelData.WorldLocation = Data.WorldLocation;
                panelData.Set("marchType", Braredex.Vikings.Server.API.MarchType.MARCH_TYPE_SIEGE);

                PanelManager.Instance.OpenPanel(typeof(SelectAssaultStartTimePanel), panelData);
               
                return;

            }
        }

        PanelManager.OpenAssaultRequirementsDialog(mbLevel, allyLevel, attackedLevel1, hasAlly);

    }

    /// <summary>
    /// Returns null when the location has no owner.
    /// </summary>
    private AllianceData GetLocationAlliance()
    {
        var user = Data.WorldLocation.Data.User;
        return user != null ? user.Alliance : null;
    }

    private void AllianceInfoHandler(AllianceData ally)
    {
        // Detached first so that later AllianceInfo events no longer reach this block.
        Core.Server.Alliance.AllianceInfo -= AllianceInfoHandler;

        var alliance = Core.Game.User.Alliance;

        // Replies about an alliance other than the player's own are dropped, and no panel opens.
        if (alliance == null || alliance.Id != ally.Id) return;

        _members = ally.Members.List;
        _members.Sort((mmb1, mmb2) => String.Compare(mmb1.User.Name, mmb2.User.Name, StringComparison.InvariantCultureIgnoreCase));
        OpenSendResourcesPanel();
    }

    /// <summary>
    /// Looks for the location owner among the sorted members; if the owner is not found, nothing
    /// opens.
    /// </summary>
    private void OpenSendResourcesPanel()
    {
        var marchCount = Core.Game.User.CurrentCity.March.Count;

        for (int i = 0; i < _members.Count; i++)
        {
            if (_members[i].User.Id != Data.WorldLocation.Data.User.Id) continue;

            // With the march limit reached (for example 3 marches out of a maximum of 3), an alert
            // opens instead of the send panel.
            if (marchCount >= DataHelper.GetMaxMarch(Core.Game.User.CurrentCityId))
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    string.Format(Language.Market_Dialog.ReachedMaxNumberOfTradingCaravansSentAtTheSameTime),
                    PanelManager.Back,
                    Language.Common.Back,
                    null,
                    null,
                    false);
                return;
            }

            PanelManager.OpenSendResourcePanel(_members[i], Data.CityId);
            break;
        }
    }

    public override void DignityClick()
    {
        PanelManager.ShowDignitySelectPanel(Data.WorldLocation.Data.User);
    }

    /// <summary>
    /// Wonder state is requested only for city locations and only when the player leads an
    /// alliance; the point's Z value is passed as the request argument.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        if (Data.WorldLocation.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_CITY &&
            Core.Game.User.AllianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.ALLIANCE_MEMBER_ROLE_LEADER)
        {
            GetWonderData();
        }
    }


    private void GetWonderData()
    {
        Core.Server.Alliance.UpdateWonderState += WonderStateRecieveHandler;

        Core.Server.Alliance.RequestWonderState(Data.WorldLocation.Point.Z);
    }

    /// <summary>
    /// Stores the one-shot reply and calls Update, so UpdateControls can recompute the dignity
    /// button from the new state.
    /// </summary>
    private void WonderStateRecieveHandler(WonderStateData state)
    {
        Core.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;

        _wonderState = state;
        Update();
    }



    public override void Clean()
    {
        base.Clean();
        // Detaches the wonder handler in case the block is cleaned before the reply arrives.
        Core.Server.Alliance.UpdateWonderState -= WonderStateRecieveHandler;
    }

    /// <summary>
    /// Sets the labels first, then visibility in layered passes; later assignments override earlier
    /// ones, so the kingdom check near the end has the final say.
    /// </summary>
    protected override void UpdateControls()
    {
        base.UpdateControls();

        var location = Data.WorldLocation;

        var isResource = DataHelper.IsResourceLocation(Data.WorldLocation);

        if (isResource)
        {
            // Resource locations use a shorter widget height of 90.
            UIWidget.height = 90;
            LeftText = Language.Common.ToAttack;
            RightText = Language.Common.Spy;
            CenterText = Language.Common.Assault;
        }
        else
        {
            LeftText = DataHelper.IsAllianceMember(Data.WorldLocation) ? Language.Common.Reinforcement : Language.Common.ToAttack;
            RightText = DataHelper.IsAllianceMember(Data.WorldLocation) ? Language.Common.Help : Language.Common.Spy;
            CenterText = Language.Common.Onslaught;
        }

        // The whole block shows for another player's owned location, or for any teleport; the
        // check is skipped when there is no location data.
        if (location.Data != null)
            Visible = (!location.IsMyLocation && location.Data.User != null) || location.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_TELEPORT;
            
        if (isResource)
        {
            var isNotAllyLocation = !(DataHelper.IsAllianceMember(Data.WorldLocation));
            LeftButtonVisible = isNotAllyLocation;
            RightButtonVisible = isNotAllyLocation;
            CenterButtonVisible = false;
            CenterDisabledButtonVisible = false;


            // This city's march that is currently heading to the point, if any.
            MarchData marchData = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_THERE);


            // Unowned resources hide the block, enemy-owned ones show it only while no march of
            // this city is heading there, and any other owned one shows it unless it is the
            // player's own resource.
            if(!DataHelper.IsAnyPlayerOwnLocation(location))
            {
                Visible = false;
            }
            else if (DataHelper.IsEnemyPlayerOwnLocation(location))
            {
                Visible = marchData == null;
            }
            else
            {
                Visible = !DataHelper.IsMyResourceLocation(location);
            }
        }

        // Outside the player's kingdom every action is hidden and only the disabled center
        // placeholder is shown.
        if (!location.IsMyKingdom)
        {
            LeftButtonVisible = false;
            RightButtonVisible = false;
            CenterButtonVisible = false;
            CenterDisabledButtonVisible = true;
            DignityVisible = false;
        }
        else
        {
            if (isResource)
            {
                var isNotAllyResource = !DataHelper.IsAllianceMember(Data.WorldLocation);
                LeftButtonVisible = isNotAllyResource;
                RightButtonVisible = isNotAllyResource;
                CenterButtonVisible = false;
                CenterDisabledButtonVisible = false;
            }
            else
            {
                // Enabled only when the wonder state is known, the wonder is in neither free
                // state, and the location has no dignity yet (DignityId 0).
                DignityButtonEnabled = _wonderState != null &&
                                       _wonderState.State != Braredex.Vikings.Server.API.Dictionary.WonderLocationState.WONDER_LOCATION_STATE_FREE &&
                                       _wonderState.State != Braredex.Vikings.Server.API.Dictionary.WonderLocationState.WONDER_LOCATION_STATE_INSIDE_FREE &&
                                       Data.WorldLocation.Data.DignityId == 0;

                // Ally locations get no center action, and ally teleports also lose the right
                // action.
                if (DataHelper.IsAllianceMember(Data.WorldLocation))
                {
                    CenterButtonVisible = false;

                    if (location.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_TELEPORT)
                        RightButtonVisible = false;
                }
            }
        }
    }

    /// <summary>
    /// Returns false for a same-alliance owner, or when boosts exist but lack the under-attack
    /// boost; a null boost table falls through to the warning alert, and the method then returns
    /// true.
    /// </summary>
    private bool CheckUnderNoAttack()
    {
        var location = Data.WorldLocation;
        var user = location.Data.User;
        var locationAlliance = user != null ? user.Alliance : null;

        if (Core.Game.User.Alliance != null && locationAlliance != null && Core.Game.User.Alliance.Id == locationAlliance.Id)
            return false;

        if (location.Data.Boosts != null && !location.Data.Boosts.ContainsKey(Braredex.Vikings.Server.API.Dictionary.BoostType.BOOST_TYPE_ASSAULT_CREATOR_LOCATION_UNDER_ATTACK))
            return false;

        PanelManager.OpenAlertDialog(Language.Message.Attention,
            Language.Message.Warnings[8].Value,
            PanelManager.Back,
            Language.Common.Close,
            null,
            null,
            false);
        return true;

    }

    /// <summary>
    /// True only for another player's city when the player's alliance holds the wonder according to
    /// _wonderState and the player is that alliance's leader.
    /// </summary>
    protected override bool HasDignityMechanics
    {
        get
        {
            if (Data.WorldLocation.Data.Type != Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_CITY) return false;
            if (Data.WorldLocation.IsMyLocation) return false;
            if (Core.Game.User.Alliance == null) return false;
            if (_wonderState == null) return false;
            if (Core.Game.User.Alliance.Id != _wonderState.AllianceId) return false;
            if (Core.Game.User.Alliance.Leader.Id != Core.Game.User.Id) return false;
            return true;
        }
    }


}
