/*
 * Subscribes in its constructor to the server's march events and mirrors each delta into the
 * per-city March, ReinforceMarch, DefenceMarch and ForeignMarch dictionaries and into a private
 * list of enemy marches. After each delta it raises its own event with the update type and the
 * touched keys or marches, so views refresh from the cache rather than from the payload. Own and
 * foreign marches also get a timer through AddTimer on add and lose it through RemoveTimer on
 * remove; reinforce and defence entries get none. The static checks run before a march is sent:
 * each one that fails opens an alert dialog and reports the failure through its return value.
 */
using System.Collections.Generic;
using API = Braredex.Vikings.Server.API;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// Applies server march deltas to the cached city march lists and checks, with user-facing alerts,
/// whether a march may be sent.
/// </summary>
public class MarchManager : BaseManager
{
    /// <summary>
    /// Each of these three events carries the update type, the city id and every key in the
    /// payload; ForeignMarchChanged has no city id.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<int>> QueueChanged;
    public event Parameter3Handler<UpdateTypes, int, List<int>> ReinforceChanged;
    public event Parameter3Handler<UpdateTypes, int, List<int>> DefenceChanged;
    public event Parameter2Handler<UpdateTypes, List<int>> ForeignMarchChanged;
    public event UpdateHandler<List<EnemyMarchData>> EnemyMarchesChanged;
    /// <summary>
    /// Filled by server adds, matched by Id for updates and deletes, and emptied only by
    /// ClearEnemyMarches.
    /// </summary>
    private List<EnemyMarchData> EnemyMarches = new List<EnemyMarchData>();

    /// <summary>
    /// The constructor dereferences Core.Server.March, so the server link must exist before this
    /// manager is created.
    /// </summary>
    public MarchManager()
    {
        Core.Server.March.MarchQueueChanged += MarchQueueChangedHandler;
        Core.Server.March.ReinforceChanged += ReinforceChangedHandler;
        Core.Server.March.DefenceChanged += DefenceChangedHandler;
        Core.Server.March.ForeignMarchChanged += ForeignMarchChangedHandler;
        // The enemy add event delivers a list, while update and delete each deliver a single
        // march.
        Core.Server.March.EnemyMarchAdd += March_EnemyMarchAdd;
        Core.Server.March.EnemyMarchUpdate += March_EnemyMarchUpd;
        Core.Server.March.EnemyMarchDelelete += March_EnemyMarchDel;
    }

    public void ClearEnemyMarches()
    {
        EnemyMarches.Clear();
    }

    private void March_EnemyMarchDel(EnemyMarchData v)
    {
        // Deletes and updates for enemy marches not already held are ignored.
        var emarch = EnemyMarches.Find((EnemyMarchData mrch) => { return (mrch.Id == v.Id); });
        if (emarch == null) return;
        // The held instance is removed, but listeners receive the server payload v, not the
        // removed object.
        EnemyMarches.Remove(emarch);
        if (EnemyMarchesChanged != null)
            EnemyMarchesChanged(UpdateTypes.Remove, new List<EnemyMarchData> { v });
    }

    private void March_EnemyMarchUpd(EnemyMarchData v)
    {
        var emarch = EnemyMarches.Find((EnemyMarchData mrch) => { return (mrch.Id == v.Id); });
        if (emarch == null) return;
        // The held instance is updated in place, so references that listeners kept earlier see the
        // new values; that same instance is what they receive.
        emarch.Update(v);
        if (EnemyMarchesChanged != null)
            EnemyMarchesChanged(UpdateTypes.Update, new List<EnemyMarchData> { emarch });
    }

    private void March_EnemyMarchAdd(List<EnemyMarchData> v)
    {
        // AddRange does not check Ids, and Find in update and delete matches the first march with
        // a given Id.
        EnemyMarches.AddRange(v);
        if (EnemyMarchesChanged != null)
            EnemyMarchesChanged(UpdateTypes.Add, new List<EnemyMarchData>(EnemyMarches));
    }

    public static void CancelMarch(MarchData march)
    {
        // Only the dialog is opened; no server request is sent from this method.
        PanelManager.OpenCancelMarchDialog(march);
    }

    public static void ReturnReinforce(int cityId, int key, DynamicControl parentControl = null)
    {
        // Both buttons close the dialog with Back, and the return request is sent only after the
        // user confirms.
        PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
        {
            Caption = Language.Message.Attention,
            Text = Language.Message.YouSureYouWantToReturnReinforcementTroopToCity,
            YesAction = () =>
            {
                PanelManager.Back();
                Core.Server.March.ReturnReinforce(cityId, key);
            },
            YesText = Language.Common.Yes,
            NoAction = PanelManager.Back,
            NoText = Language.Common.Noo,
            ParentControl = parentControl,
        });
    }

    /// <summary>
    /// Wonders need the user to be in an alliance. Same-alliance targets pass; others pass only
    /// when their boosts are known and hold no shield. Unknown boosts count as shielded.
    /// </summary>
    public static bool CanAttackCity(LocationData location)
    {
        // Checked first, so a wonder target without an alliance is rejected even if it has no
        // shield.
        if (location.Type == API.Dictionary.LocationType.WorldWonder && Core.Game.User.Alliance == null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.OnlyJarlsConsistingClansCanAttackPlacesOfPower,
                PanelManager.Back,
                Language.Common.Close,
                null,
                null,
                false);
            return false;
        }

        // Null when the location has no user or that user has no alliance; in both cases the
        // same-alliance pass below cannot apply.
        var locAlliance = location.User != null ? location.User.Alliance : null;

        if (Core.Game.User.Alliance != null && locAlliance != null && Core.Game.User.Alliance.Id == locAlliance.Id)
        {
            return true;
        }

        // Example: Boosts null shows the alert and returns false; Boosts holding only other boost
        // types returns true.
        if (location.Boosts != null && !location.Boosts.ContainsKey(API.Dictionary.BoostType.Shield))
        {
            return true;
        }

        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[8].Value,
                PanelManager.Back,
                Language.Common.Close,
                null,
                null,
                false);

        return false;
    }

    /// <summary>
    /// Checks run in a fixed order (command centre, march limit, forces, spy), and the first one
    /// that fails shows its alert and stops the rest.
    /// </summary>
    public static bool CanSendMarch(int cityId, bool isAttack = true, bool isSpy = false)
    {
        // The value is used as the march limit; 0 means the command centre is missing.
        var comandCenterLevel = DataHelper.GetMaxMarch(cityId);
        if (comandCenterLevel == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.ToSendMarchesYouHaveToBuildCommandCenter,
                PanelManager.Back, 
                Language.Common.Close, 
                null, 
                null, 
                true);
            return false;
        }

        var city = Core.Game.User.GetCity(cityId);

        // Outgoing and reinforcement marches share the one limit; for a limit of 3, two marches
        // plus one reinforcement block a new send.
        if (city.March.Count + city.ReinforceMarch.Count >= comandCenterLevel)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.ReachedMaxNumberMarches,
                PanelManager.Back, 
                Language.Common.Close, 
                null, 
                null, 
                true);
            return false;
        }

        // Both unit checks run even when isAttack and isSpy are false, though their results are
        // then unused.
        var hasSoldiers = DataHelper.HasUnits(API.MarchType.Warrior, cityId);
        var hasWargs = DataHelper.HasUnits(API.MarchType.Wolf, cityId);

        // With isAttack and isSpy both false, only the two limit checks can fail.
        if (isAttack && !hasSoldiers && !hasWargs)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.NoAvailableForces,
                PanelManager.Back, 
                Language.Common.Close, 
                null, 
                null, 
                true);
            return false;
        }

        // Spying needs wargs; warriors alone are not enough.
        if (isSpy && !hasWargs)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                   Language.Message.NoAvailableForces,
                   PanelManager.Back, 
                   Language.Common.Close, 
                   null,
                   null, 
                   true);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shows the alert as a side effect when true; only one assault-creator march per city is
    /// allowed.
    /// </summary>
    public static bool IsAssaultCreatorMarchExist(int cityId)
    {
        // A missing game or user returns false with no alert, so callers see no assault creator
        // march.
        if (Core.Game == null || Core.Game.User == null) return false;
        var curCity = Core.Game.User.GetCity(cityId);
        // The loop stops at the first AssaultCreator march, so at most one alert is shown.
        foreach (var kv in curCity.March)
        {
            if (kv.Value.Type == API.MarchType.AssaultCreator)
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention,
                    Language.Message.YouAlreadyCreatedOnslaught,
                    PanelManager.Back, 
                    Language.Common.Close, 
                    null, 
                    null, 
                    true);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The key list holds every key in the payload, including updates or removals for keys not in
    /// the cache.
    /// </summary>
    private void MarchQueueChangedHandler(UpdateTypes type, MarchEventData data)
    {
        // Resolved through GetCity from the payload's city id; the cache for that city is changed
        // in place.
        var city = GetCity(data.CityId);
        var modifiedKeys = new List<int>();
        foreach (var v in data.List)
        {
            // The single update type applies to every item in the payload.
            switch (type)
            {
                case UpdateTypes.Add:
                    // Add overwrites an existing key; its earlier timer is not removed first.
                    AddTimer(v);
                    city.March[v.Key] = v;
                    break;
                case UpdateTypes.Update:
                    if (city.March.ContainsKey(v.Key))
                    {
                        // The stored object is merged with the delta instead of being replaced, so
                        // references held by views stay valid.
                        city.March[v.Key].Update(v);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (city.March.ContainsKey(v.Key))
                    {
                        // The timer is removed before the entry, while the stored march object is
                        // still reachable.
                        RemoveTimer(city.March[v.Key]);
                        city.March.Remove(v.Key);
                    }
                    break;
            }

            // The key is recorded whether or not the cache changed, so listeners must cope with
            // keys they do not hold.
            modifiedKeys.Add(v.Key);
        }

        if (QueueChanged != null)
        {
            // Raised even for an empty payload, with an empty key list.
            QueueChanged(type, data.CityId, modifiedKeys);
        }
    }

    /// <summary>
    /// Same add, update and remove pattern as the march queue, but on ReinforceMarch and without
    /// timers.
    /// </summary>
    private void ReinforceChangedHandler(UpdateTypes type, ReinforceEventData data)
    {
        var city = GetCity(data.CityId);
        var modifiedKeys = new List<int>();
        foreach (var v in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    city.ReinforceMarch[v.Key] = v;
                    break;
                case UpdateTypes.Update:
                    if (city.ReinforceMarch.ContainsKey(v.Key))
                    {
                        city.ReinforceMarch[v.Key].Update(v);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (city.ReinforceMarch.ContainsKey(v.Key))
                    {
                        city.ReinforceMarch.Remove(v.Key);
                    }
                    break;
            }

            modifiedKeys.Add(v.Key);
        }

        if (ReinforceChanged != null)
        {
            ReinforceChanged(type, data.CityId, modifiedKeys);
        }
    }
    /// <summary>
    /// Mirrors the reinforce handler on DefenceMarch, taking the same ReinforceEventData payload
    /// type and also managing no timers.
    /// </summary>
    private void DefenceChangedHandler(UpdateTypes type, ReinforceEventData data)
    {
        var city = GetCity(data.CityId);
        var modifiedKeys = new List<int>();
        foreach (var v in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    city.DefenceMarch[v.Key] = v;
                    break;
                case UpdateTypes.Update:
                    if (city.DefenceMarch.ContainsKey(v.Key))
                    {
                        city.DefenceMarch[v.Key].Update(v);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (city.DefenceMarch.ContainsKey(v.Key))
                    {
                        city.DefenceMarch.Remove(v.Key);
                    }
                    break;
            }

            modifiedKeys.Add(v.Key);
        }

        if (DefenceChanged != null)
        {
            DefenceChanged(type, data.CityId, modifiedKeys);
        }
    }

    /// <summary>
    /// Foreign marches are always stored on the current city; the payload carries no city id.
    /// </summary>
    private void ForeignMarchChangedHandler(UpdateTypes type, ForeignMarchEventData data)
    {
        // Read once before the loop, so all items of one payload go to the same city even if the
        // current city changes meanwhile.
        var city = User.CurrentCity;
        var modifiedKeys = new List<int>();
        foreach (var v in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    // Foreign marches get a timer on add, like the own march queue.
                    AddTimer(v);
                    city.ForeignMarch[v.Key] = v;
                    break;
                case UpdateTypes.Update:
                    if (city.ForeignMarch.ContainsKey(v.Key))
                    {
                        city.ForeignMarch[v.Key].Update(v);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (city.ForeignMarch.ContainsKey(v.Key))
                    {
                        // The timer is removed while the stored march is still reachable by its
                        // key.
                        RemoveTimer(city.ForeignMarch[v.Key]);
                        city.ForeignMarch.Remove(v.Key);
                    }
                    break;
            }

            modifiedKeys.Add(v.Key);
        }

        if (ForeignMarchChanged != null)
        {
            // The key list is raised without a city id; listeners read the current city
            // themselves.
            ForeignMarchChanged(type, modifiedKeys);
        }
    }

    private void CancelMarchCallback(MarchData march)
    {
        if (march.Direction == API.MarchDirection.Reinforce)
        {
            PanelManager.Back();
            Core.Server.March.Return(march.CityId, march.Key);
        }
        else if (march.Direction == API.MarchDirection.AttackBuilding)
        {
            var marchBuilder = DataHelper.GetUserItem(API.Dictionary.ItemType.MarchBuilder);

            // Cancelling a building attack needs a MarchBuilder item; without one the shop opens
            // instead and nothing is cancelled.
            if (marchBuilder == null || marchBuilder.Count == 0)
            {
                PanelManager.OpenItemShop(API.Dictionary.ItemType.MarchBuilder, -1);
            }
            else
            {
                PanelManager.Back();
                Core.Server.March.Cancel(march.CityId, march.Key, false);
            }
        }
        else
        {
            PanelManager.Back();
        }
    }
}
