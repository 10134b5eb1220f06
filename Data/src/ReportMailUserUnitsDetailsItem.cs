/*
 * One row of a unit table: name, total and lost, with numbers formatted with separators. Name and
 * total become "?" when no unit is given. The preferred width is forced to 0 while the base height
 * is kept.
 */
using UnityEngine;
using EZData;

public class ReportMailUserUnitsDetailsItem : ReportMailBattleBlock
{
    private readonly Property< string > _privateNameProperty = new Property< string >();
    private readonly Property<string> _privateCountProperty = new Property<string>();
    private readonly Property<string> _privateLostProperty = new Property<string>();

    /// <summary>
    /// lost defaults to 0, so an item made without it shows a formatted zero.
    /// </summary>
    public ReportMailUserUnitsDetailsItem( Data.UnitData unit, int lost = 0 ) : base( "UserUnitsDetailsItem" )
    {
        Name = unit == null ? "?" : unit.Unit.Name;
        Count = unit == null ? "?" : Helper.FormatNumberWithSeparator( unit.Total );
        Lost = Helper.FormatNumberWithSeparator( lost );
    }

	public Property< string > NameProperty { get { return _privateNameProperty; } }
    public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue( value ); } }
    public Property<string> CountProperty { get { return _privateCountProperty; } }
    public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue( value ); } }
    public Property<string> LostProperty { get { return _privateLostProperty; } }
    public string Lost { get { return LostProperty.GetValue(); } set { LostProperty.SetValue( value ); } }

	public override Point PreferableSize
    {
        get
        {
            var size = base.PreferableSize;
            size.X = 0;
            return size;
        }
    }
}
