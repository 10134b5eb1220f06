/*
 * Info block shown for a city under a peace treaty. It shows a fixed text saying attack or
 * espionage is impossible, and the population-control boost icon. DetailBtnClick asks the enemy
 * manager for the statistics of the location's user; this class sends the request but subscribes
 * no handler for the reply.
 */
using EZData;
using static Language;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;


public class WorldDefenceInfoBlock : DialogControl
{
	private readonly Property<string> _privateInformationTextProperty = new Property<string>();

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public WorldDefenceInfoBlock() : base("World/DefenceInfoBlock")
	{
	}

	public Property<string> InformationTextProperty => _privateInformationTextProperty;

	public string InformationText
	{
		get => InformationTextProperty.GetValue();
		set => InformationTextProperty.SetValue(value);
	}

	public void DetailBtnClick()
	{
		Core.Game.EnemyManager.RequestStatistic(Data.WorldLocation.Data.User.Id);
	}

	public Property<Texture2D> ImageProperty => _privateImageProperty;

	public Texture2D Image
	{
		get => ImageProperty.GetValue();
		set => ImageProperty.SetValue(value);
	}

	public override Point PreferableSize => new Point(530, 160);

	protected override void CreateControls()
	{
		base.CreateControls();

		InformationText = Locations_Dialog.InCityRunsPeaceTreatyAttackOrEspionageIsImpossible;

		// The icon path is looked up in the boost dictionary by BoostType.PopulationControl.
		var assetId = Core.Game.Dictionary.BoostTypes[BoostType.PopulationControl].IconPath;
		SetImage(ImageProperty, assetId);
	}
}
