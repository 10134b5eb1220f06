using Data;

/// <summary>
/// Keeps each city's hero in step with the server's hero events: HeroChanged and HeroArmorChanged
/// give the city id, HeroLevelChanged the hero's level; HeroXpChanged follows every level or xp
/// update.
/// </summary>
public class HeroManager : BaseManager
{
    public HeroManager()
    {
        Core.Server.Hero.HeroChanged += HeroChangedHandler;
        Core.Server.Hero.HeroLevelChanged += HeroLevelChangedHandler;
        Core.Server.Hero.HeroArmorChanged += HeroArmorChangedHandler;
    }

    public event ParameterHandler<int> HeroChanged;
    public event ParameterHandler<int> HeroLevelChanged;
    public event ParameterHandler<int> HeroArmorChanged;
    public event EmptyHandler HeroXpChanged;

    private void HeroChangedHandler(UpdateTypes type, HeroEventData data)
    {
        if (!UpdateHero(data))
            return;
        if (HeroChanged != null)
            HeroChanged(data.CityId);
    }

    private void HeroLevelChangedHandler(UpdateTypes type, HeroEventData data)
    {
        CityData city = User.GetCity(data.CityId);
        int oldLevel = city.Hero != null ? city.Hero.Level : 0;
        if (!UpdateHero(data))
            return;
        if (city.Hero.Level != oldLevel && HeroLevelChanged != null)
            HeroLevelChanged(city.Hero.Level);
        if (HeroXpChanged != null)
            HeroXpChanged();
    }

    private void HeroArmorChangedHandler(UpdateTypes type, HeroEventData data)
    {
        if (!UpdateHero(data))
            return;
        if (HeroArmorChanged != null)
            HeroArmorChanged(data.CityId);
    }

    /// <summary>
    /// The city's hero takes the new data: a first hero is kept as sent, later ones are merged
    /// into it. False when the event carries no hero.
    /// </summary>
    private static bool UpdateHero(HeroEventData data)
    {
        CityData city = User.GetCity(data.CityId);
        HeroData hero = data.Hero;
        if (hero == null)
            return false;
        if (city.Hero == null)
            city.Hero = hero;
        else
            city.Hero.Update(hero);
        return true;
    }
}
