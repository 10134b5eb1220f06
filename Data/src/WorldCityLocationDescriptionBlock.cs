/*
 * Describes a city or resource location. Resource locations use their type's localized
 * description, and every other location uses the text about other jarls' cities. Cities show their
 * level against 21 using the building-level format, and every other type formats the location's
 * own Level.
 */
using static Language;
using Braredex.Vikings.Server.API.Dictionary;


public class WorldCityLocationDescriptionBlock : WorldLocationDescriptionBlock
{
	public WorldCityLocationDescriptionBlock() : base("World/LocationDescriptionBlock")
	{
	}
	
	public override Point PreferableSize => new Point(540, 293);

	protected override void CreateControls()
	{
		base.CreateControls();

		var data = Data.WorldLocation;
		// The location type's integer value indexes Locations.Description, so each resource type
		// maps to its own entry.
		Description = DataHelper.IsResourceLocation(data)
			? Locations.Description[(int)data.Data.Type].Value
			: Locations_Dialog
				.CitiesOfOtherJarlsUsuallyAreGoodProtectedButInCaseOfSuccessfulAttackLootWillCompensateAllLosses;

		if (data.Data.Type == LocationType.City)
		{
			// A holder with city level 12 formats with 12 and 21. The Standell types and all
			// remaining types both format data.Data.Level.
			Level = string.Format(BuildingInfo.LevelOfBuilding, data.Data.User.CityLevel, 21);
		}
		else if (data.Data.Type == LocationType.StandellStand ||
			data.Data.Type == LocationType.StandellBandit ||
			data.Data.Type == LocationType.StandellGiant ||
			data.Data.Type == LocationType.StandellWarlock)
		{
			Level = string.Format(Locations_Dialog.Level, data.Data.Level);
		}
		else
		{
			Level = string.Format(Locations_Dialog.Level, data.Data.Level);
		}
	}
}
