/*
 * Mirrors server raid pushes into the current city's Assault table, keyed by raid id, and
 * re-raises each push as an event of this class. Every handler looks up the city from the user's
 * current city id at the moment the push arrives. Added raids and parties get timers. Parties are
 * not stored, and raid deletes stop the stored raid's timer. Update and delete leave the table
 * unchanged when the id is unknown.
 */
using Data;
using System.Collections.Generic;

public class AssaultManager : BaseManager
{
    public event ParameterHandler<List<AssaultData>> AssaultAdd;
    public event ParameterHandler<List<AssaultPartyData>> AssaultPartyAdd;
    public event ParameterHandler<AssaultPartyData> AssaultPartyUpdate;
    public event ParameterHandler<AssaultData> AssaultUpdate;
    public event ParameterHandler<string> AssaultDelete;
    public event EmptyHandler AssaultCountUpdate;

    public AssaultManager()
    {
        Core.Server.Assault.AssaultAdd += AssaultAddHandler;
        Core.Server.Assault.AssaultUpdate += AssaultUpdateHandler;
        Core.Server.Assault.AssaultPartyAdd += AssaultPartyAddHandler;
        Core.Server.Assault.AssaultPartyUpdate += AssaultPartyUpdateHandler;
        Core.Server.Assault.AssaultDelete += AssaultDeleteHandler;
        Core.Server.Assault.AssaultCount += AssaultCountHandler;
    }

    /// <summary>
    /// Pure pass-through; parties are not stored, so there is nothing to update.
    /// </summary>
    void AssaultPartyUpdateHandler(AssaultPartyData v)
    {
        if (AssaultPartyUpdate != null)
        {
            AssaultPartyUpdate(v);
        }
    }

    void AssaultCountHandler()
    {
        if (AssaultCountUpdate != null)
        {
            AssaultCountUpdate();
        }
    }

    /// <summary>
    /// The raid and its timer leave the current city's table before listeners are told, so an
    /// item refreshed by them no longer finds the raid there.
    /// </summary>
    void AssaultDeleteHandler(string v)
    {
        CityData city = GetCity(Core.Game.User.CurrentCityId);

        // An id that is not in the table is still forwarded to listeners.
        if (city.Assault.ContainsKey(v))
        {
            RemoveTimer(city.Assault[v]);
            city.Assault.Remove(v);
        }

        if (AssaultDelete != null)
        {
            AssaultDelete(v);
        }
    }

    void AssaultPartyAddHandler(List<AssaultPartyData> v)
    {
        foreach (AssaultPartyData party in v)
        {
            // Parties only get timers; nothing keeps them in the city.
            AddTimer(party);
        }

        if (AssaultPartyAdd != null)
        {
            AssaultPartyAdd(v);
        }
    }

    void AssaultUpdateHandler(AssaultData v)
    {
        CityData city = GetCity(Core.Game.User.CurrentCityId);

        // Listeners receive the pushed object before the stored raid is updated. An unknown id is
        // not added here.
        if (AssaultUpdate != null)
        {
            AssaultUpdate(v);
        }

        if (city.Assault.ContainsKey(v.Id))
        {
            city.Assault[v.Id].Update(v);
        }
    }

    public void RequestAssaultList()
    {
        Core.Server.Assault.RequestAssaultList();

    }

    void AssaultAddHandler(List<AssaultData> v)
    {
        CityData city = GetCity(Core.Game.User.CurrentCityId);

        foreach (AssaultData attack in v)
        {
            AddTimer(attack);
            // The indexer replaces any stored raid with the same id instead of throwing.
            city.Assault[attack.Id] = attack;
        }

        if (AssaultAdd != null)
        {
            AssaultAdd(v);
        }
    }
}
