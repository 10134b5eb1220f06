/*
 * Supplies four lists of localized hero skill texts. Each list is built from Language.listId the
 * first time it is read and then kept in a private field. Every getter follows the same steps: it
 * returns the stored array if there is one; otherwise it creates an empty JSONArray, stores it in
 * the field, appends 41 looked-up strings in a fixed order and returns it. No getter depends on
 * another, so they can be read in any order, and any index from 0 to 40 is valid in all four
 * arrays. Nothing here clears the stored arrays, so an instance keeps the texts it read on first
 * access.
 */
using SimpleJson;

public class XHero_Skills
{
	/// <summary>
	/// Short description texts, where position i holds the entry for key id(6176 + i). For example,
	/// index 0 is id6176 and index 40 is id6216.
	/// </summary>
	public SimpleJson.JSONArray Description_short
	{
		get
		{
			// A non-null field means the list was already built. Returning it skips all 41
			// lookups, so later changes to Language.listId do not show up in this array.
			if (this._Description_short != null)
			{
				return this._Description_short;
			}
			// The field is assigned before the Add calls. If a lookup fails partway through, the
			// next read returns the partly filled array rather than building it again.
			this._Description_short = new SimpleJson.JSONArray();
			this._Description_short.Add(Language.listId["id6176"]);
			this._Description_short.Add(Language.listId["id6177"]);
			this._Description_short.Add(Language.listId["id6178"]);
			this._Description_short.Add(Language.listId["id6179"]);
			this._Description_short.Add(Language.listId["id6180"]);
			this._Description_short.Add(Language.listId["id6181"]);
			this._Description_short.Add(Language.listId["id6182"]);
			this._Description_short.Add(Language.listId["id6183"]);
			this._Description_short.Add(Language.listId["id6184"]);
			this._Description_short.Add(Language.listId["id6185"]);
			this._Description_short.Add(Language.listId["id6186"]);
			this._Description_short.Add(Language.listId["id6187"]);
			this._Description_short.Add(Language.listId["id6188"]);
			this._Description_short.Add(Language.listId["id6189"]);
			this._Description_short.Add(Language.listId["id6190"]);
			this._Description_short.Add(Language.listId["id6191"]);
			this._Description_short.Add(Language.listId["id6192"]);
			this._Description_short.Add(Language.listId["id6193"]);
			this._Description_short.Add(Language.listId["id6194"]);
			this._Description_short.Add(Language.listId["id6195"]);
			this._Description_short.Add(Language.listId["id6196"]);
			this._Description_short.Add(Language.listId["id6197"]);
			this._Description_short.Add(Language.listId["id6198"]);
			this._Description_short.Add(Language.listId["id6199"]);
			this._Description_short.Add(Language.listId["id6200"]);
			this._Description_short.Add(Language.listId["id6201"]);
			this._Description_short.Add(Language.listId["id6202"]);
			this._Description_short.Add(Language.listId["id6203"]);
			this._Description_short.Add(Language.listId["id6204"]);
			this._Description_short.Add(Language.listId["id6205"]);
			this._Description_short.Add(Language.listId["id6206"]);
			this._Description_short.Add(Language.listId["id6207"]);
			this._Description_short.Add(Language.listId["id6208"]);
			this._Description_short.Add(Language.listId["id6209"]);
			this._Description_short.Add(Language.listId["id6210"]);
			this._Description_short.Add(Language.listId["id6211"]);
			this._Description_short.Add(Language.listId["id6212"]);
			this._Description_short.Add(Language.listId["id6213"]);
			this._Description_short.Add(Language.listId["id6214"]);
			this._Description_short.Add(Language.listId["id6215"]);
			this._Description_short.Add(Language.listId["id6216"]);
			// The order of the Add calls sets the indices that callers see. Inserting or removing
			// a line shifts every later entry by one.
			return this._Description_short;
		}
	}

	/// <summary>
	/// Skill tree names, where position i holds key id(7457 + i). This gives indices 0 to 40 for
	/// id7457 through id7497, the same count as the other three lists.
	/// </summary>
	public SimpleJson.JSONArray Name_ForSkillTree
	{
		get
		{
			if (this._Name_ForSkillTree != null)
			{
				return this._Name_ForSkillTree;
			}
			this._Name_ForSkillTree = new SimpleJson.JSONArray();
			this._Name_ForSkillTree.Add(Language.listId["id7457"]);
			this._Name_ForSkillTree.Add(Language.listId["id7458"]);
			this._Name_ForSkillTree.Add(Language.listId["id7459"]);
			this._Name_ForSkillTree.Add(Language.listId["id7460"]);
			this._Name_ForSkillTree.Add(Language.listId["id7461"]);
			this._Name_ForSkillTree.Add(Language.listId["id7462"]);
			this._Name_ForSkillTree.Add(Language.listId["id7463"]);
			this._Name_ForSkillTree.Add(Language.listId["id7464"]);
			this._Name_ForSkillTree.Add(Language.listId["id7465"]);
			this._Name_ForSkillTree.Add(Language.listId["id7466"]);
			this._Name_ForSkillTree.Add(Language.listId["id7467"]);
			this._Name_ForSkillTree.Add(Language.listId["id7468"]);
			this._Name_ForSkillTree.Add(Language.listId["id7469"]);
			this._Name_ForSkillTree.Add(Language.listId["id7470"]);
			this._Name_ForSkillTree.Add(Language.listId["id7471"]);
			this._Name_ForSkillTree.Add(Language.listId["id7472"]);
			this._Name_ForSkillTree.Add(Language.listId["id7473"]);
			this._Name_ForSkillTree.Add(Language.listId["id7474"]);
			this._Name_ForSkillTree.Add(Language.listId["id7475"]);
			this._Name_ForSkillTree.Add(Language.listId["id7476"]);
			this._Name_ForSkillTree.Add(Language.listId["id7477"]);
			this._Name_ForSkillTree.Add(Language.listId["id7478"]);
			this._Name_ForSkillTree.Add(Language.listId["id7479"]);
			this._Name_ForSkillTree.Add(Language.listId["id7480"]);
			this._Name_ForSkillTree.Add(Language.listId["id7481"]);
			this._Name_ForSkillTree.Add(Language.listId["id7482"]);
			this._Name_ForSkillTree.Add(Language.listId["id7483"]);
			this._Name_ForSkillTree.Add(Language.listId["id7484"]);
			this._Name_ForSkillTree.Add(Language.listId["id7485"]);
			this._Name_ForSkillTree.Add(Language.listId["id7486"]);
			this._Name_ForSkillTree.Add(Language.listId["id7487"]);
			this._Name_ForSkillTree.Add(Language.listId["id7488"]);
			this._Name_ForSkillTree.Add(Language.listId["id7489"]);
			this._Name_ForSkillTree.Add(Language.listId["id7490"]);
			this._Name_ForSkillTree.Add(Language.listId["id7491"]);
			this._Name_ForSkillTree.Add(Language.listId["id7492"]);
			this._Name_ForSkillTree.Add(Language.listId["id7493"]);
			this._Name_ForSkillTree.Add(Language.listId["id7494"]);
			this._Name_ForSkillTree.Add(Language.listId["id7495"]);
			this._Name_ForSkillTree.Add(Language.listId["id7496"]);
			this._Name_ForSkillTree.Add(Language.listId["id7497"]);
			// The same array instance is returned on every later call.
			return this._Name_ForSkillTree;
		}
	}

	/// <summary>
	/// Skill names built from two runs of keys. Indices 0 to 30 come from id565 to id595, and
	/// indices 31 to 40 come from id3341 to id3350.
	/// </summary>
	public SimpleJson.JSONArray Name
	{
		get
		{
			if (this._Name != null)
			{
				return this._Name;
			}
			this._Name = new SimpleJson.JSONArray();
			this._Name.Add(Language.listId["id565"]);
			this._Name.Add(Language.listId["id566"]);
			this._Name.Add(Language.listId["id567"]);
			this._Name.Add(Language.listId["id568"]);
			this._Name.Add(Language.listId["id569"]);
			this._Name.Add(Language.listId["id570"]);
			this._Name.Add(Language.listId["id571"]);
			this._Name.Add(Language.listId["id572"]);
			this._Name.Add(Language.listId["id573"]);
			this._Name.Add(Language.listId["id574"]);
			this._Name.Add(Language.listId["id575"]);
			this._Name.Add(Language.listId["id576"]);
			this._Name.Add(Language.listId["id577"]);
			this._Name.Add(Language.listId["id578"]);
			this._Name.Add(Language.listId["id579"]);
			this._Name.Add(Language.listId["id580"]);
			this._Name.Add(Language.listId["id581"]);
			this._Name.Add(Language.listId["id582"]);
			this._Name.Add(Language.listId["id583"]);
			this._Name.Add(Language.listId["id584"]);
			this._Name.Add(Language.listId["id585"]);
			this._Name.Add(Language.listId["id586"]);
			this._Name.Add(Language.listId["id587"]);
			this._Name.Add(Language.listId["id588"]);
			this._Name.Add(Language.listId["id589"]);
			this._Name.Add(Language.listId["id590"]);
			this._Name.Add(Language.listId["id591"]);
			this._Name.Add(Language.listId["id592"]);
			this._Name.Add(Language.listId["id593"]);
			this._Name.Add(Language.listId["id594"]);
			this._Name.Add(Language.listId["id595"]);
			// Here the keys jump to a second run, so index 31 maps to id3341 rather than id596.
			// New names go after id3350 so that existing indices keep their entries.
			this._Name.Add(Language.listId["id3341"]);
			this._Name.Add(Language.listId["id3342"]);
			this._Name.Add(Language.listId["id3343"]);
			this._Name.Add(Language.listId["id3344"]);
			this._Name.Add(Language.listId["id3345"]);
			this._Name.Add(Language.listId["id3346"]);
			this._Name.Add(Language.listId["id3347"]);
			this._Name.Add(Language.listId["id3348"]);
			this._Name.Add(Language.listId["id3349"]);
			this._Name.Add(Language.listId["id3350"]);
			// Callers get the stored array itself, so any edit they make to it is seen by every
			// later reader of Name.
			return this._Name;
		}
	}

	/// <summary>
	/// Skill descriptions, split the same way as Name. Indices 0 to 30 come from id596 to id626,
	/// and indices 31 to 40 come from id3351 to id3360, so a given index selects a position in both
	/// arrays.
	/// </summary>
	public SimpleJson.JSONArray Description
	{
		get
		{
			if (this._Description != null)
			{
				return this._Description;
			}
			this._Description = new SimpleJson.JSONArray();
			this._Description.Add(Language.listId["id596"]);
			this._Description.Add(Language.listId["id597"]);
			this._Description.Add(Language.listId["id598"]);
			this._Description.Add(Language.listId["id599"]);
			this._Description.Add(Language.listId["id600"]);
			this._Description.Add(Language.listId["id601"]);
			this._Description.Add(Language.listId["id602"]);
			this._Description.Add(Language.listId["id603"]);
			this._Description.Add(Language.listId["id604"]);
			this._Description.Add(Language.listId["id605"]);
			this._Description.Add(Language.listId["id606"]);
			this._Description.Add(Language.listId["id607"]);
			this._Description.Add(Language.listId["id608"]);
			this._Description.Add(Language.listId["id609"]);
			this._Description.Add(Language.listId["id610"]);
			this._Description.Add(Language.listId["id611"]);
			this._Description.Add(Language.listId["id612"]);
			this._Description.Add(Language.listId["id613"]);
			this._Description.Add(Language.listId["id614"]);
			this._Description.Add(Language.listId["id615"]);
			this._Description.Add(Language.listId["id616"]);
			this._Description.Add(Language.listId["id617"]);
			this._Description.Add(Language.listId["id618"]);
			this._Description.Add(Language.listId["id619"]);
			this._Description.Add(Language.listId["id620"]);
			this._Description.Add(Language.listId["id621"]);
			this._Description.Add(Language.listId["id622"]);
			this._Description.Add(Language.listId["id623"]);
			this._Description.Add(Language.listId["id624"]);
			this._Description.Add(Language.listId["id625"]);
			this._Description.Add(Language.listId["id626"]);
			// The second key run starts at index 31 with id3351, at the same position where Name
			// switches to id3341. Keep the two switch points aligned when adding entries.
			this._Description.Add(Language.listId["id3351"]);
			this._Description.Add(Language.listId["id3352"]);
			this._Description.Add(Language.listId["id3353"]);
			this._Description.Add(Language.listId["id3354"]);
			this._Description.Add(Language.listId["id3355"]);
			this._Description.Add(Language.listId["id3356"]);
			this._Description.Add(Language.listId["id3357"]);
			this._Description.Add(Language.listId["id3358"]);
			this._Description.Add(Language.listId["id3359"]);
			this._Description.Add(Language.listId["id3360"]);
			// At this point the array holds 41 entries, 31 from the first run and 10 from the
			// second.
			return this._Description;
		}
	}

	/// <summary>
	/// Backing store for Description_short. Null means it has not been built yet. Only its own
	/// getter writes to it.
	/// </summary>
	private SimpleJson.JSONArray _Description_short;

	/// <summary>
	/// Backing store for Name_ForSkillTree. It is filled once by its getter and never reset in this
	/// class.
	/// </summary>
	private SimpleJson.JSONArray _Name_ForSkillTree;

	/// <summary>
	/// Backing store for Name. It keeps the two-run key order that its getter builds.
	/// </summary>
	private SimpleJson.JSONArray _Name;

	/// <summary>
	/// Backing store for Description. It stays null until the Description getter is read for the
	/// first time.
	/// </summary>
	private SimpleJson.JSONArray _Description;
}
