/*
 * Shows the alliance's dignity titles inside a scroll, in one of two modes fixed at construction.
 * In the full mode it lists every title with its holder. In the selection mode it lists only
 * unassigned titles and lets the user give one to the selected user. The constructor subscribes to
 * the server event for its mode. CreateControls sends the matching request, and DignityAddHandler
 * rebuilds the list when the reply arrives. Clean must run to drop that subscription.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class DignityListContent : DynamicControl
{
    private Scroll _scroll;
    private NoBlock _noBlock;
    /// <summary>
    /// Set only in the constructor, so Clean removes the same handler that the constructor added.
    /// </summary>
    private bool _fullList;

    private WonderDignityTabInfo _infoControl;

    public DignityListContent(bool fullList = true)
    {
        IsFlexibleHeight = true;
        _fullList = fullList;
        if (_fullList)
        {
            Core.Server.Alliance.AddAllDignities += DignityAddHandler;
        }
        else
        {
            Core.Server.Alliance.AddUnusedDignities += DignityAddHandler;
        }
    }

    public override void Clean()
    {
        if (_fullList)
        {
            Core.Server.Alliance.AddAllDignities -= DignityAddHandler;
        }
        else
        {
            Core.Server.Alliance.AddUnusedDignities -= DignityAddHandler;
        }

        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The info text differs by mode. In selection mode it is hidden whenever the server
        // reports no unused titles.
        _infoControl = new WonderDignityTabInfo
        {
            Info = _fullList
            ? Language.PlaceOfPower_Title_Dialog.HereAreListedAllTitlesThatKingCanAppointAndJarlsWhichTheyAreAssigned
                    : Language.PlaceOfPower_Title_Dialog.ItIistsAllAvailableTitlesThatYouCanAssignToSelectedJarl
        };
        AddChild(_infoControl);
        AddChild(new VBorderSpacingControl(5));
        AddChild(_scroll = new Scroll());
        if (_fullList)
        {
            // The request carries the Z coordinate of the current world location, so the full list
            // depends on Data.WorldLocation being set before the controls are created.
            Core.Server.Alliance.RequestAllDignities(Data.WorldLocation.Point.Z);
        }
        else
        {
            Core.Server.Alliance.RequestUnusedDignities();
        }
    }

    private void DignityAddHandler(DignityInfoEventData dignityInfo)
    {
        if (_scroll != null)
        {
            // Clearing first means each server reply replaces the previous items instead of adding
            // to them.
            _scroll.CleanChilds();
        }
        if (_fullList)
        {
            // Items follow the dictionary order. Single requires exactly one server entry per
            // dictionary dignity, and throws InvalidOperationException when there is none or more
            // than one.
            foreach (var dignity in Core.Game.Dictionary.Dignities)
            {
                _scroll.AddChild(
                    new DignityListItem(
                        dignity.Value,
                        dignityInfo.List.Single(dig => dig.DignityId == dignity.Value.Id),
                        _fullList));
            }
        }
        else
        {
            // With no unused titles, the scroll is removed and a single NoBlock message takes its
            // place. A later non-empty reply reverses this and recreates the scroll.
            if (dignityInfo.List.Count == 0)
            {
                if (_scroll != null)
                {
                    _scroll.Clean();
                    RemoveChild(_scroll);
                    _scroll = null;
                }

                _infoControl.Visible = false;
                if (_noBlock == null)
                {
                    AddChild(_noBlock = new NoBlock(Language.PlaceOfPower_Title_Dialog.YouHaveAlreadyAssignedAllAvailableTitles));
                }
                _noBlock.IsFlexibleHeight = true;
            }
            else
            {
                if (_noBlock != null)
                {
                    RemoveChild(_noBlock);
                    _noBlock = null;
                }

                _infoControl.Visible = true;
                if (_scroll == null)
                {
                    AddChild(_scroll = new Scroll());
                }
            }
            Update();
            // Each dictionary dignity that appears in the reply gets an item with no holder data,
            // in selection mode, which reports its id through OnSelect.
            foreach (var dignity in Core.Game.Dictionary.Dignities)
            {
                if (dignityInfo.List.Count(dig => dig.DignityId == dignity.Value.Id) > 0)
                {
                    DignityListItem listItem = new DignityListItem(dignity.Value, null, false) { OnSelect = (int dignityId) => ItemSelectHandler(dignityId) };
                    _scroll.AddChild(listItem);
                }
            }
        }
    }

    private void ItemSelectHandler(int dignityId)
    {
        // Confirming sends SetDignity for the user stored under "selectedUser" and then steps back
        // twice. Cancelling steps back once.
        PanelManager.OpenDignityAlert(Data.Get<UserData>("selectedUser"), dignityId, () =>
        {
            Core.Server.Alliance.SetDignity(Data.Get<UserData>("selectedUser").Id, dignityId);
            PanelManager.Back();
            PanelManager.Back();
        },
        PanelManager.Back);
    }
}
