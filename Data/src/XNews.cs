/*
 * Holds the news window's labels and four two-entry arrays of content, titles, dates and images.
 * Labels are looked up on each read. Each array is built from Language.listId on first read,
 * cached in its field, and returned as the same instance afterwards. All four arrays have two
 * entries, so an index of 0 or 1 is valid for each of them.
 */
using SimpleJson;

public class XNews
{
	private JSONArray _Content;

	private JSONArray _Title;

	private JSONArray _Date;

	private JSONArray _Image;

	public string PreviousNews
	{
		get
		{
			return (string)Language.listId["id3416"];
		}
	}

	public string LatestNews
	{
		get
		{
			return (string)Language.listId["id3415"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id3296"];
		}
	}

	public JSONArray Content
	{
		get
		{
			if (this._Content != null)
			{
				return this._Content;
			}
			// Each array is assigned before it is filled, so a failed lookup leaves a partial
			// array cached, and later reads return it unchanged.
			this._Content = new JSONArray();
			this._Content.Add(Language.listId["id3413"]);
			this._Content.Add(Language.listId["id3414"]);
			return this._Content;
		}
	}

	public JSONArray Title
	{
		get
		{
			if (this._Title != null)
			{
				return this._Title;
			}
			this._Title = new JSONArray();
			this._Title.Add(Language.listId["id3297"]);
			this._Title.Add(Language.listId["id3298"]);
			return this._Title;
		}
	}

	public JSONArray Date
	{
		get
		{
			if (this._Date != null)
			{
				return this._Date;
			}
			this._Date = new JSONArray();
			this._Date.Add(Language.listId["id3411"]);
			this._Date.Add(Language.listId["id3412"]);
			return this._Date;
		}
	}

	public JSONArray Image
	{
		get
		{
			if (this._Image != null)
			{
				return this._Image;
			}
			this._Image = new JSONArray();
			this._Image.Add(Language.listId["id3299"]);
			this._Image.Add(Language.listId["id3410"]);
			return this._Image;
		}
	}
}
