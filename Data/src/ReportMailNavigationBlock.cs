/*
 * Bar of previous, next and delete buttons for the report dialog, with bound properties for the
 * delete label and each button's state. Each click method plays the click sound and raises its
 * event, but only when a handler is attached; a button nobody listens to stays silent. The delete
 * label is copied from DeleteString once, in CreateControls.
 */
using EZData;

public class ReportMailNavigationBlock : DynamicControl
{
    /// <summary>
    /// Public field, localized DeleteReport by default. Changing it after CreateControls does not
    /// update the shown label.
    /// </summary>
    public string DeleteString = Language.Common.DeleteReport;
    private readonly Property< string > _privateDeleteLabelProperty = new Property< string >();
    private readonly Property< bool > _privateIsPrevEnabledProperty = new Property< bool >();
    private readonly Property< bool > _privateIsNextEnabledProperty = new Property< bool >();
    private readonly Property< bool > _privateRemoveIsDisabledProperty = new Property< bool >();
    public ReportMailNavigationBlock() : base( "Mail/Report/Navigation" ){}
    
    public event EmptyHandler PrevClicked;
    public event EmptyHandler NextClicked;
    public event EmptyHandler RemoveClicked;
    
    public Property< string > DeleteLabelProperty { get { return _privateDeleteLabelProperty; } }
    public string DeleteLabel { get { return DeleteLabelProperty.GetValue(); } set { DeleteLabelProperty.SetValue( value ); } }
    public Property< bool > IsPrevEnabledProperty { get { return _privateIsPrevEnabledProperty; } }
    public bool IsPrevEnabled { get { return IsPrevEnabledProperty.GetValue(); } set { IsPrevEnabledProperty.SetValue( value ); } }
    public Property< bool > IsNextEnabledProperty { get { return _privateIsNextEnabledProperty; } }
    public bool IsNextEnabled { get { return IsNextEnabledProperty.GetValue(); } set { IsNextEnabledProperty.SetValue( value ); } }
    public Property< bool > RemoveIsDisabledProperty { get { return _privateRemoveIsDisabledProperty; } }
    public bool RemoveIsDisabled { get { return RemoveIsDisabledProperty.GetValue(); } set { RemoveIsDisabledProperty.SetValue( value ); } }
    
    /// <summary>
    /// The null check comes before the sound, so an unhandled click does nothing at all.
    /// </summary>
    public void PrevClick()
    {
        if ( PrevClicked == null )
        {
            return;
        }
        
        SoundManager.Instance.PlaySoundByName( "click_base" );
        PrevClicked();
    }
    
    public void NextClick()
    {
        if ( NextClicked == null )
        {
            return;
        }
        
        SoundManager.Instance.PlaySoundByName( "click_base" );
        NextClicked();
    }
    
    public void RemoveClick()
    {
        if ( RemoveClicked == null )
        {
            return;
        }
        
        SoundManager.Instance.PlaySoundByName( "click_base" );
        RemoveClicked();
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        
        DeleteLabel = DeleteString;
    }
}
