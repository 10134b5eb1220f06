/*
 * One localized caption: the language code under "l" and its text under "t".
 */
using SimpleJson;
using Data;

public class CaptionData : BaseData
{
    public CaptionData(JSONNode data) : base(data)
	{
	}

	public string Language 
    {
		get 
        {
			return GetCachedString("l");
		}
	}


	public string Caption
    {
		get {
			return GetCachedString("t");
		}
	}
}
