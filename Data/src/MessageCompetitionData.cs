/*
 * Competition result carried in a message: place, points, image address, presents and captions,
 * with GetCaption picking the caption for the current language.
 */
using System.Collections.Generic;
using SimpleJson;
using Data;

public class MessageCompetitionData : BaseData
{
    public MessageCompetitionData(JSONNode data) : base(data)
	{
	}

    public ArrayData<PresentData> Presents
    {
        get
        {
            return GetCached<ArrayData<PresentData>>("prs");
        }
    }

    public ArrayData<CaptionData> Caption
    {
        get
        {
            return GetCached<ArrayData<CaptionData>>("cap");
        }
    }

    public int Place
	{
		get
		{
			return GetCachedInt("pl"); 
		}
	}

	public float Points
	{
		get
		{
			return GetCachedFloat("pnt");
		}
	}

	public string ImageURL
	{
		get
		{
			return GetCachedString("url");
		}
	}

	public string GetCaption()
	{
        // Without captions, or with none in the current language, an empty string is returned;
        // otherwise the first match in list order wins.
        if (Caption == null)
            return string.Empty;
        foreach (var caption in Caption.List)
        {
            if (caption.Language == LanguageInitializer.currentLang)
                return caption.Caption;
        }
		return string.Empty;
	}
}
