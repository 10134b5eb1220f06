/*
 * The expand/collapse switch for a report's detail section. It holds a bindable expanded flag and
 * caption text. ToggleDetails flips the flag, chooses the caption for the mode (troop bonuses or
 * detailed report information), plays a click and raises StateChanged when a handler is attached,
 * then refreshes itself.
 */
using EZData;

public class ReportMailDetails : ReportMailBattleBlock
{
    private readonly Property<bool> _privateIsExpandedProperty = new Property<bool>();
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private bool _armyDetails;

    /// <summary>
    /// A call with no arguments binds here rather than to the optional-parameter constructor.
    /// _armyDetails is still false here, so the caption is always the report-details one.
    /// </summary>
    public ReportMailDetails() : base("Details")
    {
        this.IsExpanded = false;

        // Always false at this point, because the field has not been assigned.
        if (_armyDetails == true)
        {
            this.Text = Language.CommandCenter_MarchMoreDetailed_Screen.ShowBonusesOfTroop;
        }
        else
        {
            this.Text = Language.ReportsMoreDetailed_Dialogs.ShowMoreDetailedInformation;
        }
    }

    public ReportMailDetails(bool armyDetails = false) : base("Details")
    {
        this._armyDetails = armyDetails;
        // This line must come before the caption below is assigned. The IsExpanded setter
        // overwrites Text with a report-details caption, and the army caption would otherwise be
        // lost.
        this.IsExpanded = false;

        if (_armyDetails == true)
        {
            this.Text = Language.CommandCenter_MarchMoreDetailed_Screen.ShowBonusesOfTroop;
        }
        else
        {
            this.Text = Language.ReportsMoreDetailed_Dialogs.ShowMoreDetailedInformation;
        }
    }

    public event ParameterHandler<bool> StateChanged;

    public Property<bool> IsExpandedProperty
    {
        get
        {
            return this._privateIsExpandedProperty;
        }
    }

    public bool IsExpanded
    {
        get
        {
            return this.IsExpandedProperty.GetValue();
        }
        set
        {
            this.IsExpandedProperty.SetValue(value);
            // The setter always writes a report-details caption; ToggleDetails replaces it right
            // after for army mode.
            this.Text = value ? Language.ReportsMoreDetailed_Dialogs.HideMoreDetailedInformation : Language.ReportsMoreDetailed_Dialogs.ShowMoreDetailedInformation;
        }
    }

    public Property<string> TextProperty
    {
        get
        {
            return this._privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return this.TextProperty.GetValue();
        }
        set
        {
            this.TextProperty.SetValue(value);
        }
    }

    public void ToggleDetails()
    {
        this.IsExpanded = !this.IsExpanded;

        // The caption is chosen again after the flag flips, because the setter has just written
        // the report-details wording.
        if (_armyDetails == true)
        {
            this.Text = this.IsExpanded ? Language.CommandCenter_MarchMoreDetailed_Screen.HideBonusesOfTroop : Language.CommandCenter_MarchMoreDetailed_Screen.ShowBonusesOfTroop;
        }
        else
        {
            this.Text = this.IsExpanded ? Language.ReportsMoreDetailed_Dialogs.HideMoreDetailedInformation : Language.ReportsMoreDetailed_Dialogs.ShowMoreDetailedInformation;
        }

        // The click sound plays only when a handler is attached, together with the event.
        if (this.StateChanged != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base");
            this.StateChanged(this.IsExpanded);
        }

        this.Update();
    }

    public override Point PreferableSize
    {
        get
        {
            // Army mode is 716 wide and report mode 736; both are 60 high.
            if (_armyDetails == true)
            {
                return new Point(716, 60);
            }
            else
            {
                return new Point(736, 60);
            }
        }
    }
}
