/*
 * Displays the name and sprite of the unit in the first entry of a city's training queue through
 * the bindable Name and UnitSprite properties. The block hides while the queue is empty and
 * refreshes on creation and on every units update.
 */
using System.Linq;
using EZData;
using UnityEngine;

public class BarrackTrainingUnitIconBlock : BaseBlock
{
    private Data.UnitData _queueData;

    public BarrackTrainingUnitIconBlock() : base("BuildingsPanel/Barrack/Train/BarrackUnitTrainIconBlock")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0); }
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    private readonly Property<Sprite> _privateUnitSpriteProperty = new Property<Sprite>();
    public Property<Sprite> UnitSpriteProperty
    {
        get { return _privateUnitSpriteProperty; }
    }

    public Sprite UnitSprite
    {
        get { return UnitSpriteProperty.GetValue(); }
        set { UnitSpriteProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UnitsUpdated();
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        if (Data == null)
        {
            return;
        }

        CityData city = Core.Game.User.GetCity(Data.CityId);
        Visible = city.UnitsQueue.Count != 0;
        if (!Visible)
        {
            return;
        }

        // Only reached with a non-empty queue, so First() has an entry.
        _queueData = city.UnitsQueue.First().Value;
        // The name comes from the localized unit-name list, indexed by the unit's numeric id.
        Name = (string)Language.Units.Name[(int)_queueData.Unit.Id];
        SetImage(UnitSpriteProperty, _queueData.Unit.Skin);
    }
}
