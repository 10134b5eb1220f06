/*
 * Base for report-mail blocks. The prefab path is "Mail/Report/Block/" plus the given name, and
 * the protected constructor allows use only through subclasses.
 */
using Data;

using EZData;

using UnityEngine;

public class ReportMailBattleBlock : DynamicControl
{
    protected ReportMailBattleBlock(string prefabName = null)
        : base("Mail/Report/Block/" + prefabName)
    {
    }

    private readonly Property<string> _privateActionTextProperty = new Property<string>();
    
    public Property<string> ActionTextProperty
    {
        get { return _privateActionTextProperty; }
    }
    
    public string ActionText
    {
        get { return ActionTextProperty.GetValue(); }
        set { ActionTextProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Reads the report from Data under "mail". Each section accessor below returns null when there
    /// is no data or no mail.
    /// </summary>
    protected ReportMailData Mail { get { return Data != null ? Data.Get<ReportMailData>("mail") : null; } }
    protected BattleMailData Battle { get { return Mail != null ? Mail.Battle : null; } }
    protected LootMailData Loot { get { return Mail != null ? Mail.Loot : null; } }
    protected ResourcesMailData Resources { get { return Mail != null ? Mail.Resources : null; } }
    protected ReinforceMailData Reinforce { get { return Mail != null ? Mail.Reinforce : null; } }
}
