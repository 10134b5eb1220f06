/*
 * A detail row offering to remove a member from the assault. CreateControls sets its localized
 * text, and RemoveClick forwards the tap, with no arguments, to the Clicked handler, which
 * AssaultPartyListItem wires to its confirmation dialog.
 */
using UnityEngine;

public class AssaultPartyRemoveMember : DynamicControl
{
    #region enums

    #endregion

    #region fields & properties

    private Data.UnitData _unitData;

    /// <summary>
    /// Invoked by RemoveClick; nothing happens when no handler is attached.
    /// </summary>
    public EmptyHandler Clicked;

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    public EZData.Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateButtonCaptionProperty = new EZData.Property<string>();

    public EZData.Property<string> ButtonCaptionProperty
    {
        get { return _privateButtonCaptionProperty; }
    }

    public string ButtonCaption
    {
        get
        {
            return ButtonCaptionProperty.GetValue();
        }
        set
        {
            ButtonCaptionProperty.SetValue(value);
        }
    }

    #endregion

    #region .ctor
    /// <summary>
    /// Binds this control to the Assault/AssaultMemberInfoRemove prefab.
    /// </summary>
    public AssaultPartyRemoveMember()
        : base("Assault/AssaultMemberInfoRemove")
    {
    }

    #endregion

    #region methods

    #region public methods
    public void RemoveClick()
    {
        if (Clicked != null)
            Clicked();
    }
    #endregion

    #endregion

    #region overridden methods

    protected override void CreateControls()
    {
        // The base setup runs before the localized description and caption are assigned.
        base.CreateControls();
        Description = Language.OnslaughtMoreDetailed_Dialog.YouCanRemoveThisJarlFromListOfParticipants;
        ButtonCaption = Language.Common.Remove;
    }

    #endregion

    #region non public methods

    #endregion
}
