/*
 * Alliance entry in a competition: adds the AllianceData under "aln" to the inherited points and
 * place.
 */
using SimpleJson;
using Data;

public class AllianceCompetitionMemberData : CompetitionMemberData
{
    public AllianceCompetitionMemberData(JSONNode data) : base(data)
	{
	}

    public AllianceData Alliance
    {
        get
        {
            return GetCached<AllianceData>("aln");
        }
    }
}
