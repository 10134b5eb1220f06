using EZData;

/// <summary>
/// Block of a failed-action report that tells why the action was not completed (Reason).
/// </summary>
public class MailDescriptionBlock : DynamicControl
{
    private readonly Property<string> _privateReasonProperty = new Property<string>();

    public MailDescriptionBlock() : base("Mail/Report/Block/DescriptionBlock")
    {
    }

    public Property<string> ReasonProperty
    {
        get { return _privateReasonProperty; }
    }

    public string Reason
    {
        get { return ReasonProperty.GetValue(); }
        set { ReasonProperty.SetValue(value); }
    }
}
