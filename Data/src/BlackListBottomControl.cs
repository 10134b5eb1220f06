/*
 * Bottom bar of the blacklist panel, with cancel, unblock and check-all controls and a
 * selected-row counter. The owner sets TotalCount and CurrentSelectedCount, and their setters
 * derive the bound flags that drive the view. The click methods only raise OnChange, OnUnblock or
 * OnCancel for the owner to act on. Check-all updates the count before raising OnChange, so a
 * handler reading IsAllChecked sees the new state.
 */
using UnityEngine;
using EZData;

public class BlackListBottomControl : DynamicControl
{
    private int _totalCount;
    private int _currentSelectedCount;
    private readonly Property<string> _privateCancelBtnLabelProperty = new Property<string>();
    private readonly Property<string> _privateUnblockBtnLabelProperty = new Property<string>();
    private readonly Property<string> _privateUnblockBtnLabelBackProperty = new Property<string>();
    private readonly Property<string> _privateCheckedCountProperty = new Property<string>();
    private readonly Property<bool> _privateIsAllCheckedProperty = new Property<bool>();
    private readonly Property<bool> _privateIsVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateIsCheckAllEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateIsAnyCheckedProperty = new Property<bool>();
    private readonly Property<bool> _privateUnblockVisibleProperty = new Property<bool>();

    public BlackListBottomControl()
        : base("BlackListPannel/BlackListControlBlock")
    {
    }

    public Property<string> CancelBtnLabelProperty
    {
        get { return _privateCancelBtnLabelProperty; }
    }

    public string CancelBtnLabel
    {
        get { return CancelBtnLabelProperty.GetValue(); }
        set { CancelBtnLabelProperty.SetValue(value); }
    }

    public Property<string> UnblockBtnLabelProperty
    {
        get { return _privateUnblockBtnLabelProperty; }
    }

    public string UnblockBtnLabel
    {
        get { return UnblockBtnLabelProperty.GetValue(); }
        set { UnblockBtnLabelProperty.SetValue(value); }
    }

    public Property<string> UnblockBtnLabelBackProperty
    {
        get { return _privateUnblockBtnLabelBackProperty; }
    }

    public string UnblockBtnLabelBack
    {
        get { return UnblockBtnLabelBackProperty.GetValue(); }
        set { UnblockBtnLabelBackProperty.SetValue(value); }
    }

    public Property<string> CheckedCountProperty
    {
        get { return _privateCheckedCountProperty; }
    }

    public string CheckedCount
    {
        get { return CheckedCountProperty.GetValue(); }
        set { CheckedCountProperty.SetValue(value); }
    }

    public Property<bool> IsAllCheckedProperty
    {
        get { return _privateIsAllCheckedProperty; }
    }

    public bool IsAllChecked
    {
        get { return IsAllCheckedProperty.GetValue(); }
        set { IsAllCheckedProperty.SetValue(value); }
    }

    public Property<bool> IsVisibleProperty
    {
        get { return _privateIsVisibleProperty; }
    }

    public bool IsVisible
    {
        get { return IsVisibleProperty.GetValue(); }
        set { IsVisibleProperty.SetValue(value); }
    }

    public Property<bool> IsCheckAllEnabledProperty
    {
        get { return _privateIsCheckAllEnabledProperty; }
    }

    public bool IsCheckAllEnabled
    {
        get { return IsCheckAllEnabledProperty.GetValue(); }
        set { IsCheckAllEnabledProperty.SetValue(value); }
    }

    public Property<bool> IsAnyCheckedProperty
    {
        get { return _privateIsAnyCheckedProperty; }
    }

    public bool IsAnyChecked
    {
        get { return IsAnyCheckedProperty.GetValue(); }
        set { IsAnyCheckedProperty.SetValue(value); }
    }

    public Property<bool> UnblockVisibleProperty
    {
        get { return _privateUnblockVisibleProperty; }
    }

    public bool UnblockVisible
    {
        get { return UnblockVisibleProperty.GetValue(); }
        set { UnblockVisibleProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            // Fixed at 740 by 86.
            return new Point(740, 86);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CancelBtnLabel = Language.Common.Cancel;
        // Both unblock labels get the same text from the overridable ActionButtonText.
        UnblockBtnLabel = UnblockBtnLabelBack = ActionButtonText;
        // Shows 0 unless a count was set before the controls were created.
        CheckedCount = CurrentSelectedCount.ToString(); 
    }

    public void CancelClick()
    {
        if (OnCancel != null)
        {
            OnCancel();
        }
    }

    public void UnblockClick()
    {
        // Nothing is raised when there are no rows or none is selected.
        if (TotalCount == 0 || CurrentSelectedCount == 0)
        {
            return;
        }

        if (OnUnblock != null)
        {
            OnUnblock();
        }
    }

    public void CheckAllClick()
    {
        // With no rows, check-all does nothing and raises no event.
        if (TotalCount == 0)
        {
            return;
        }
        // Toggles between none and all: with 4 rows, 2 selected becomes 4 and 4 selected becomes
        // 0.
        CurrentSelectedCount = CurrentSelectedCount == TotalCount ? 0 : TotalCount;
        if (OnChange != null)
        {
            OnChange();
        }
    }

    public event EmptyHandler OnChange;
    public event EmptyHandler OnUnblock;
    public event EmptyHandler OnCancel;

    public int TotalCount
    {
        get
        {
            return _totalCount;
        }
        set
        {
            _totalCount = value;
            // Check-all is enabled only while there is at least one row.
            IsCheckAllEnabled = _totalCount > 0;
        }
    }

    public int CurrentSelectedCount
    {
        get
        {
            return _currentSelectedCount;
        }
        set
        {
            _currentSelectedCount = value;
            // Example with TotalCount 5: a count of 5 sets IsAllChecked, 2 sets IsAnyChecked, and
            // 0 sets neither and hides the unblock button.
            CheckedCount = _currentSelectedCount.ToString();
            // Reads TotalCount, so set the total before the selection count for this to be right.
            // A total of 0 never counts as all checked.
            IsAllChecked = _currentSelectedCount == TotalCount && TotalCount != 0;
            // IsAnyChecked marks a partial selection, meaning some rows but not all.
            IsAnyChecked = !IsAllChecked && _currentSelectedCount > 0;
            UnblockVisible = _currentSelectedCount > 0;
        }
    }

    /// <summary>
    /// Subclasses can override this to relabel both unblock labels.
    /// </summary>
    protected virtual string ActionButtonText { get { return Language.Common.Deblock; } }
}
