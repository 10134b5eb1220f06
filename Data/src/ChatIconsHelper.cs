/*
 * Maps alliance roles to rank icon names. Leader gets "number5", and Member shares "number4" with
 * any role not listed. The VIP icon name is "vip" followed by the level, so level 3 gives "vip3"
 * and level 0 gives "vip0".
 */
using Braredex.Vikings.Server.API;

public static class ChatIconsHelper 
{
    public static string GetRankIconNameByRank(AllianceMemberRoleType rank)
    {
        switch (rank)
        {
            case AllianceMemberRoleType.Leader:
                return "number5";
            case AllianceMemberRoleType.ViceLeader:
                return "number1";
            case AllianceMemberRoleType.Diplomat:
                return "number2";
            case AllianceMemberRoleType.Elder:
                return "number3";
            case AllianceMemberRoleType.Member:
                return "number4";
            default:
                return "number4";
        }
	}

	public static string GetVipIconNameByVipLevel(int vipLevel)
	{
        return "vip" + vipLevel;
	}
}
