/*
 * Holds six filter check states, All plus five colours, bound through property pairs, and turns
 * them into a bitmask that FilterClicked reports. Each colour click clears All and toggles its own
 * colour. The All click sets every colour to the new All state. FilterClickedHandler then
 * re-checks All when all five colours are on, builds the mask with one bit per checked filter at
 * its BookmarkTypes position, stores it in result and raises the event.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Input = UnityEngine.Input;

#pragma warning disable 67, 1591

public class BookmarksFiltersPanel : DynamicControl
{
    /// <summary>
    /// Mask from the last FilterClickedHandler run, exposed through result.
    /// </summary>
    private int _result;

    /// <summary>
    /// Raised with the mask after every filter change, including the one at creation.
    /// </summary>
    public event ParameterHandler<int> FilterClicked;

    public BookmarksFiltersPanel() : base("BookmarksPanel/BookmarksFiltersBlock")
    {
    }

    public Property<string> AllSelectLabelProperty { get { return _privateAllSelectLabelProperty; } }
    private readonly Property<string> _privateAllSelectLabelProperty = new Property<string>();

    public string AllSelectLabel
    {
        get { return AllSelectLabelProperty.GetValue(); }
        set { AllSelectLabelProperty.SetValue(value); }
    }

    public Property<bool> CheckedFilterAllProperty { get { return _privateCheckedFilterAllProperty; } }
    private readonly Property<bool> _privateCheckedFilterAllProperty = new Property<bool>();

    public bool CheckedFilterAll
    {
        get { return CheckedFilterAllProperty.GetValue(); }
        set { CheckedFilterAllProperty.SetValue(value); }
    }

    public Property<bool> CheckedFilterRedProperty { get { return _privateCheckedFilterRedProperty; } }
    private readonly Property<bool> _privateCheckedFilterRedProperty = new Property<bool>();

    public bool CheckedFilterRed
    {
        get { return CheckedFilterRedProperty.GetValue(); }
        set { CheckedFilterRedProperty.SetValue(value); }
    }

    public Property<bool> CheckedFilterGreenProperty { get { return _privateCheckedFilterGreenProperty; } }
    private readonly Property<bool> _privateCheckedFilterGreenProperty = new Property<bool>();

    public bool CheckedFilterGreen
    {
        get { return CheckedFilterGreenProperty.GetValue(); }
        set { CheckedFilterGreenProperty.SetValue(value); }
    }

    public Property<bool> CheckedFilterPurpleProperty { get { return _privateCheckedFilterPurpleProperty; } }
    private readonly Property<bool> _privateCheckedFilterPurpleProperty = new Property<bool>();

    public bool CheckedFilterPurple
    {
        get { return CheckedFilterPurpleProperty.GetValue(); }
        set { CheckedFilterPurpleProperty.SetValue(value); }
    }

    public Property<bool> CheckedFilterOrangeProperty { get { return _privateCheckedFilterOrangeProperty; } }
    private readonly Property<bool> _privateCheckedFilterOrangeProperty = new Property<bool>();

    public bool CheckedFilterOrange
    {
        get { return CheckedFilterOrangeProperty.GetValue(); }
        set { CheckedFilterOrangeProperty.SetValue(value); }
    }

    public Property<bool> CheckedFilterBrownProperty { get { return _privateCheckedFilterBrownProperty; } }
    private readonly Property<bool> _privateCheckedFilterBrownProperty = new Property<bool>();

    public bool CheckedFilterBrown
    {
        get { return CheckedFilterBrownProperty.GetValue(); }
        set { CheckedFilterBrownProperty.SetValue(value); }
    }

    public void FilterClickedAll()
    {
        Core.LogWarning("FilterClickedAll");
        // Unchecking All unchecks every colour, which yields a mask of 0.
        CheckedFilterAll = !CheckedFilterAll;

        CheckedFilterRed = CheckedFilterAll;
        CheckedFilterGreen = CheckedFilterAll;
        CheckedFilterPurple = CheckedFilterAll;
        CheckedFilterOrange = CheckedFilterAll;
        CheckedFilterBrown = CheckedFilterAll;

        FilterClickedHandler();
    }

    public void FilterClickedRed()
    {
        Core.LogWarning("FilterClickedRed");
        // All is cleared first; FilterClickedHandler restores it if this click leaves all five
        // colours checked.
        CheckedFilterAll = false;
        CheckedFilterRed = !CheckedFilterRed;
        FilterClickedHandler();
    }

    public void FilterClickedGreen()
    {
        Core.LogWarning("FilterClickedGreen");
        CheckedFilterAll = false;
        CheckedFilterGreen = !CheckedFilterGreen;
        FilterClickedHandler();
    }

    public void FilterClickedPurple()
    {
        Core.LogWarning("FilterClickedPurple");
        CheckedFilterAll = false;
        CheckedFilterPurple = !CheckedFilterPurple;
        FilterClickedHandler();
    }

    public void FilterClickedOrange()
    {
        Core.LogWarning("FilterClickedOrange");
        CheckedFilterAll = false;
        CheckedFilterOrange = !CheckedFilterOrange;
        FilterClickedHandler();
    }

    public void FilterClickedBrown()
    {
        Core.LogWarning("FilterClickedBrown");
        CheckedFilterAll = false;
        CheckedFilterBrown = !CheckedFilterBrown;
        FilterClickedHandler();
    }

    /// <summary>
    /// Read-only mask the owner uses to apply the initial filter without waiting for the event.
    /// </summary>
    public int result
    {
        get { return _result; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AllSelectLabel = Language.Bookmarks_Dialog.All;

        // Starts with everything checked, giving mask 63 (1 + 2 + 4 + 8 + 16 + 32).
        CheckedFilterAll = true;
        CheckedFilterRed = CheckedFilterAll;
        CheckedFilterGreen = CheckedFilterAll;
        CheckedFilterPurple = CheckedFilterAll;
        CheckedFilterOrange = CheckedFilterAll;
        CheckedFilterBrown = CheckedFilterAll;

        FilterClickedHandler();
    }

    /// <summary>
    /// Example: with everything checked, clicking red clears All and red, and All stays false
    /// because red is off, so the mask is 4 + 8 + 16 + 32 = 60. Clicking red again sets red, All is
    /// re-derived as true, and the mask is back to 63.
    /// </summary>
    private void FilterClickedHandler()
    {
        // The mask is rebuilt from scratch each call, so only the final check states matter, not
        // the order of clicks.
        _result = 0;
        if (!CheckedFilterAll)
        {
            // This only turns All on, never off; an explicit All toggle is left as it is.
            CheckedFilterAll = CheckedFilterRed && CheckedFilterGreen && CheckedFilterPurple && CheckedFilterOrange &&
                               CheckedFilterBrown;
        }

        if (CheckedFilterAll)
            _result += (1 << BookmarkTypes.TYPE_ALL);

        if (CheckedFilterRed)
            _result += (1 << BookmarkTypes.TYPE_RED);

        if (CheckedFilterGreen)
            _result += (1 << BookmarkTypes.TYPE_GREEN);

        if (CheckedFilterPurple)
            _result += (1 << BookmarkTypes.TYPE_PURPLE);

        if (CheckedFilterOrange)
            _result += (1 << BookmarkTypes.TYPE_ORANGE);

        if (CheckedFilterBrown)
            _result += (1 << BookmarkTypes.TYPE_BROWN);

        // Listeners are optional; with none attached, only result is updated.
        if (FilterClicked != null)
            FilterClicked(_result);
    }
}
