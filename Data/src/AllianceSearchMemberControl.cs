/*
 * Provides a search row with a bound text field and a button title. SearchClick hands the entered
 * text to OnClickEvent subscribers; in the leadership list, those subscribers apply it as a name
 * filter. The text starts empty, and the button title is set when controls are created.
 */
using EZData;

/// <summary>
/// Контрол для поиска участников клана для передачи лидерства
/// </summary>
public class AllianceSearchMemberControl : DynamicControl
{
    #region Constructors
    public AllianceSearchMemberControl()
        : base("AlliancePanel/AllianceSearchMemberControl") { }
    #endregion Constructors

    #region Properties & Variables
    public Property<string> MemberNameProperty
    {
        get { return _privateMemberNameProperty; }
    }
    readonly Property<string> _privateMemberNameProperty = new Property<string>();

    /// <summary>
    /// Имя участника
    /// </summary>
    public string MemberName
    {
        get { return MemberNameProperty.GetValue(); }
        set { MemberNameProperty.SetValue(value); }
    }

    public Property<string> SearchBtnTitleProperty
    {
        get { return _privateSearchBtnTitleProperty; }
    }
    readonly Property<string> _privateSearchBtnTitleProperty = new Property<string>();

    /// <summary>
    /// Заголовок кнопки поиска
    /// </summary>
    public string SearchBtnTitle
    {
        get { return SearchBtnTitleProperty.GetValue(); }
        set { SearchBtnTitleProperty.SetValue(value); }
    }
    public override Point PreferableSize
    {
        get { return new Point(768, 61); }
    }
    #endregion Properties & Variables

    #region Methods
    /// <summary>
    /// Кнопка поиска
    /// </summary>
    public void SearchClick()
    {
        // Empty text passes without an alert, and any other text outside 3 to 20 characters opens
        // one. OnClickEvent is raised afterwards in every case with the raw text. For example, a
        // two-character entry shows the alert, and the leadership list then clears its filter.
        if (MemberName.Length != 0)
        {
            if (MemberName.Length < 3 || MemberName.Length > 20)
            {
                PanelManager.OpenAlertDialog(
                    Language.Message.Attention,
                    Language.Message.YouHaveToEnterFrom3To20Symbols, PanelManager.Back, Language.Common.Close, null, null, false);
            }
        }
        if(OnClickEvent != null)
        {
            OnClickEvent(MemberName);
        }
    }
    #endregion Methods

    #region MonoBehaviour Methods
    protected override void CreateControls()
    {
        base.CreateControls();
        SearchBtnTitle = Language.Common.Search;
        MemberName = string.Empty;
    }
    #endregion MonoBehaviour Methods

    #region EventHandlers
    /// <summary>
    /// Subscribers receive the text exactly as typed, without trimming or a case change.
    /// </summary>
    public event ParameterHandler<string> OnClickEvent;
    #endregion EventHandlers

    #region Nested Types
    #endregion Nested Types
}
