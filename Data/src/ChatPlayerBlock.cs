/*
 * Player panel body: a fixed-size bordered control holding a 3-unit spacer above a player
 * information block. The block is built from the panel data given to the constructor, which is
 * kept until CreateControls runs.
 */
using Data;
using UnityEngine;

/// <summary>
/// Класс вкладки игрока
/// </summary>
public class ChatPlayerBlock : DynamicControl
{
	private ChatPlayerInformationBlock _informaionBlock;

    private PanelData _data;
	
	public override Point PreferableSize 
	{ 
        get { return new Point(568, 642); }
	}
	
	protected override void CreateControls ()
	{
        base.CreateControls();
        _informaionBlock = new ChatPlayerInformationBlock(_data);
        AddChild(new VBorderSpacingControl(3));
        AddChild(_informaionBlock);
    }

	public ChatPlayerBlock(PanelData data) : base("EmptyControlWithBackgroundAndBorder")
	{
	    _data = data;
	}
}
