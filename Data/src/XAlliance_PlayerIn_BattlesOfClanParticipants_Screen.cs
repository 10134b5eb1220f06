/// <summary>
/// Supplies the success and failure texts for city defence and for attack, plus one more label, as
/// read-only properties; each getter looks its text up in Language.listId under a fixed key and
/// casts it to string on every read.
/// </summary>
public class XAlliance_PlayerIn_BattlesOfClanParticipants_Screen
{
    public string DefenceOfCityHasBeenSuccessful
    {
        get
        {
            return (string)Language.listId["id2101"];
        }
    }

    public string DefenceOfCityHasBeenUnsuccessful
    {
        get
        {
            return (string)Language.listId["id2102"];
        }
    }

    public string AttackHasBeenSuccessful
    {
        get
        {
            return (string)Language.listId["id2099"];
        }
    }

    public string Win_Name
    {
        get
        {
            return (string)Language.listId["id2098"];
        }
    }

    public string AttackHasBeenUnsuccessful
    {
        get
        {
            return (string)Language.listId["id2100"];
        }
    }
}
