/*
 * User entry in a competition: adds the UserData under "usr" to the inherited points and place.
 */
using SimpleJson;
using Data;

public class UserCompetitionMemberData : CompetitionMemberData
{
    public UserCompetitionMemberData(JSONNode data) : base(data)
	{
	}

    public UserData User
    {
        get
        {
            return GetCached<UserData>("usr");
        }
    }
}
