/*
 * Resource mail read lazily: the receiving user under "usr", the sending user under "snd" and the
 * amounts under "rss".
 */
using SimpleJson;
using Data;

public class ResourcesMailData : BaseData
{
    public ResourcesMailData(JSONNode data) : base(data)
	{
	}

    public UserData Receiver
    {
		get
        {
			return GetCached<UserData>("usr");
		}
	}

    public UserData Sender
    {
		get
        {
			return GetCached<UserData>("snd");
		}
	}


	public BattleResourceData Resources
    {
		get
        {
			return GetCached<BattleResourceData>("rss");
		}
	}
}
