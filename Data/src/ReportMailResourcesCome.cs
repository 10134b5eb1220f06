/*
 * Builds the resource-gain report block: for a ResourceGain mail it sets the gained action text
 * and lays out one ReportResourceItem per resource entry in centered horizontal rows of up to
 * three, then reports a preferred height measured from the laid-out content.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ReportMailResourcesCome : ReportMailBattleBlock
{
    /// <summary>
    /// Items per row; CreateControls starts a new row once this many have been added to the current
    /// one.
    /// </summary>
    private int _linesCount = 3;

    public ReportMailResourcesCome() : base("ResourceGain") {}

    protected override Transform ContentTransform
    {
        get { return Instance.transform.Find("content"); }
    }

    public override Point PreferableSize
    {
        get
        {
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            // Width is left at 0; height is the measured content height plus 100, e.g. content 180
            // tall gives 280.
            return new Point(Mathf.RoundToInt(0), Mathf.RoundToInt(bounds.size.y) + 100);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Dictionary<Braredex.Vikings.Server.API.Dictionary.ResourceType, int> units;
        if (Mail.Type == MailType.ResourceGain)
        {
            ActionText = Language.ReportsMoreDetailed_Dialogs.Gained;
            units = Resources.Resources.Resources;
        }
        else
        {
            Core.LogWarning("Wrong mail type " + Mail.Type);
            return;
        }
        
        var added = 0;
        // A first row is created before the loop, so seven entries fill rows of 3, 3 and 1.
        var layout = CreateLine();
        foreach (KeyValuePair<Braredex.Vikings.Server.API.Dictionary.ResourceType, int> unit in units)
        {
            if (added >= _linesCount)
            {
                layout = CreateLine();
                added = 0;
            }
            
            layout.AddChild(new ReportResourceItem(unit.Key, unit.Value));
            added++;
        }
    }
    
    private HorizontalLayout CreateLine()
    {
        var line = new HorizontalLayout(HorizontalAnchor.Center);
        AddChild(line);
        return line;
    }
}
