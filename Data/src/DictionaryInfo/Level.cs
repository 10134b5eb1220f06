using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// One level of a building, research, material, hero skill or location: its look, what it
    /// gives and what it costs to reach.
    /// </summary>
    public class Level
    {
        public Level(JSONNode data)
        {
            Id = data["id"].AsInt;
            Skin = data["skin"].Value;
            Icon = data["icon"].Value;
            Power = data["power"].AsInt;
            Xp = data["xp"].AsInt;
            SearchRadius = data["searchRadius"].AsInt;
            Obtains = Obtains.Parse(data);

            // Presents stay null when the level gives none.
            if (data.ContainsKey("presents"))
            {
                BuildingPresents = new List<BuildingLevelPresent>();
                foreach (JSONNode present in data["presents"].AsArray)
                    BuildingPresents.Add(new BuildingLevelPresent((PresentType)present["presentType"].AsInt, present["itemId"].AsInt, present["count"].AsInt));
            }
        }

        public int Id { get; private set; }

        public string Skin { get; protected set; }

        public string Icon { get; private set; }

        public int Power { get; private set; }

        public int Xp { get; private set; }

        public int SearchRadius { get; private set; }

        public Obtains Obtains { get; private set; }

        public List<BuildingLevelPresent> BuildingPresents { get; private set; }
    }
}
