/*
 * Shows one resource reward as an icon and a count with a leading plus sign. The constructor
 * stores the resource type and amount; CreateControls first hides all five icon flags, then turns
 * on the one matching the type and formats the amount. The view reads the flags and the count
 * through the paired Property members, and the item always reports the same size.
 */
using UnityEngine;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportResourceItem : DynamicControl  {
    private readonly ResourceType _resourceType;
    private readonly int _count;

    /// <summary>
    /// One visibility flag per resource icon; CreateControls sets at most one of them true.
    /// </summary>
    private readonly Property<bool> _privateFoodIconProperty = new Property<bool>();
    private readonly Property<bool> _privateWoodIconProperty = new Property<bool>();
    private readonly Property<bool> _privateStoneIconProperty = new Property<bool>();
    private readonly Property<bool> _privateMetalIconProperty = new Property<bool>();
    private readonly Property<bool> _privateSilverIconProperty = new Property<bool>();
    private readonly Property<string> _privateCountProperty = new Property<string>();

    /// <summary>
    /// The string is handed to the base control along with nothing else; type and amount are only
    /// stored here and used later in CreateControls.
    /// </summary>
    public ReportResourceItem(ResourceType resourceType, int count) : base("Mail/Report/Block/ReportResourceItem") {
        _resourceType = resourceType;
        _count = count;
    }

    public Property<bool> FoodIconProperty {
        get {
            return _privateFoodIconProperty;
        }
    }

    public bool FoodIcon {
        get {
            return FoodIconProperty.GetValue();
        }
        set {
            FoodIconProperty.SetValue(value);
        }
    }

    public Property<bool> WoodIconProperty {
        get {
            return _privateWoodIconProperty;
        }
    }

    public bool WoodIcon {
        get {
            return WoodIconProperty.GetValue();
        }
        set {
            WoodIconProperty.SetValue(value);
        }
    }

    public Property<bool> StoneIconProperty {
        get {
            return _privateStoneIconProperty;
        }
    }

    public bool StoneIcon {
        get {
            return StoneIconProperty.GetValue();
        }
        set {
            StoneIconProperty.SetValue(value);
        }
    }

    public Property<bool> MetalIconProperty {
        get {
            return _privateMetalIconProperty;
        }
    }

    public bool MetalIcon {
        get {
            return MetalIconProperty.GetValue();
        }
        set {
            MetalIconProperty.SetValue(value);
        }
    }

    public Property<bool> SilverIconProperty {
        get {
            return _privateSilverIconProperty;
        }
    }

    public bool SilverIcon {
        get {
            return SilverIconProperty.GetValue();
        }
        set {
            SilverIconProperty.SetValue(value);
        }
    }

    public Property<string> CountProperty {
        get {
            return _privateCountProperty;
        }
    }

    public string Count {
        get {
            return CountProperty.GetValue();
        }
        set {
            CountProperty.SetValue(value);
        }
    }

	public override Point PreferableSize {
		get {
            // Fixed size, independent of the amount or resource shown.
            return new  Point(152, 206);
		}
	}

	protected override void CreateControls () {
        base.CreateControls();
        // Clearing every flag first leaves exactly one icon on, or none for a type without a case
        // below.
        HideIcons();
        switch(_resourceType) {
            case ResourceType.FOOD:
                FoodIcon = true;
                break;
            case ResourceType.WOOD:
                WoodIcon = true;
                break;
            // ORE is shown with the metal icon.
            case ResourceType.ORE:
                MetalIcon = true;
                break;
            case ResourceType.STONE:
                StoneIcon = true;
                break;
            case ResourceType.SILVER:
                SilverIcon = true;
                break;
        }
        // The count always carries a leading "+" before the separator-formatted amount.
        Count = "+" + Helper.FormatNumberWithSeparator(_count);
	}

    private void HideIcons() {
        WoodIcon = false;
        FoodIcon = false;
        StoneIcon = false;
        MetalIcon = false;
        SilverIcon = false;
    }
}
