/*
 * Keeps a bindable boolean visibility value for a UI control and turns each real change into a
 * Showed or Hided hook followed by the VisibleChanged event. Setting Visible stores the new value
 * before any hook runs, so hooks and handlers read the new state. Every hide also invokes the
 * static PanelClose delegate. Init routes language changes to the overridable LanguageChanged.
 */
using EZData;
using System;

public abstract class Control : Context
{
    /// <summary>
    /// Ёто статична€ ссылка на делегат, котора€ живЄт всю игру.
    /// ≈сли панель закрываетс€, но не удал€етс€ (не возвращаетс€ в пул) - то создаетс€ меморилик.
    /// </summary>
    public static Action PanelClose;

    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }

    public bool Visible
    {
        get
        {
            return VisibleProperty.GetValue();
        }
        set
        {
            // Reading the old value before SetValue means assigning the same value, such as true
            // while already visible, runs no hooks and raises no event.
            bool previousVisible = Visible;
            VisibleProperty.SetValue(value);
            if (previousVisible != value) {
                ToggleVisible(value);
            }
        }
    }

    public virtual void Init()
    {
        // Repeated calls keep a single subscription.
        LanguageInitializer.LanguageChanged -= LanguageChangedHandler;
        LanguageInitializer.LanguageChanged += LanguageChangedHandler;
    }

    public void ToggleVisible()
    {
        Visible = !Visible;
    }

    protected void ToggleVisible(bool visible)
    {
        if (visible)
        {
            Showed();
        }
        else
        {
            Hided();
        }

        if (VisibleChanged != null) {
            VisibleChanged(this, null);
        }
    }

    public event EventHandler VisibleChanged;

    protected virtual void Showed()
    {
    }

    protected virtual void Hided()
    {
        // PanelClose is static and shared by every control, so it fires whenever any control is
        // hidden.
        if (PanelClose != null)
        {
            PanelClose();
        }
    }

    private void LanguageChangedHandler()
    {
        LanguageChanged();
    }

    protected virtual void LanguageChanged()
    {
    }
}
