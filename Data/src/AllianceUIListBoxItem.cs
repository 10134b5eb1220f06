using UnityEngine;

/// <summary>
/// Тоже хитрый контрол
/// Является дочерним для UIListBox
/// Передает дальше в родители информацию об анимации и скроллинге
/// </summary>
public class AllianceUIListBoxItem : UIWidget
{

    private AllianceUIListBox _parent;
    private bool _pressed;

    #region Methods
    #endregion Methods

    #region MonoBehaviour Methods
    protected override void OnStart() 
    {
        base.OnStart();

        if (parent == null) { return; }
        // The parent is assumed to be an AllianceUIListBox; any other parent fails the cast.
        _parent = (AllianceUIListBox)parent;
    }
    #endregion MonoBehaviour Methods

    #region EventHandlers
    public void OnDrag(Vector2 delta)
    {
        if (_parent == null) { return; } 
        _parent.OnDrag(delta);
    }
    /// <summary>
    /// Unlike OnDrag there is no parent check, so a press before OnStart found the parent throws.
    /// </summary>
    private void OnPress(bool pressed)
    {
        _pressed = pressed;
        _parent.SetPressed(_pressed);
    }
    #endregion EventHandlers
}
