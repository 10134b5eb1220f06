/*
 * Offers recalling the troop to its city. The block is visible only for Inbound or
 * AttackIndependentMercenary marches, and visibility is recomputed on creation and on each march
 * change. Click repeats the same direction check, sends Core.Server.March.Return and leaves the
 * panel. Every visibility change also refreshes the parent panel.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;

public class MarchCancelReturnBlock : MarchControl {
	#region Binds

	private readonly Property<string> _privateActionDescriptionProperty = new Property<string>();
	public Property<string> ActionDescriptionProperty {
		get { return _privateActionDescriptionProperty; }
	}

	public string ActionDescription {
		get { return ActionDescriptionProperty.GetValue(); }
		set { ActionDescriptionProperty.SetValue(value); }
	}

    /// <summary>
    ///  текст кнопки
    /// </summary>
	private readonly Property<string> _privateButtonLabelProperty = new Property<string>();
	public Property<string> ButtonLabelProperty {
		get { return _privateButtonLabelProperty; }
	}

	public string ButtonLabel {
		get { return ButtonLabelProperty.GetValue(); }
		set { ButtonLabelProperty.SetValue(value); }
	}
	#endregion

	#region Constructors

	public MarchCancelReturnBlock(Data.MarchBaseData march)
		: base(march, "MarchCancel/ReturnBlock") {
	}

	#endregion

	/// <summary>
	/// Sends nothing for a march the block is not shown for.
	/// </summary>
	public void Click() {
		if (MarchBase.Direction != MarchDirection.AttackIndependentMercenary && MarchBase.Direction != MarchDirection.Inbound) {
			return;
		}

		// The return request is sent and the panel is left immediately, without waiting for a
		// server reply.
		Core.Server.March.Return(Data.CityId, MarchBase.TimerKey);
		PanelManager.Back();
	}

	protected override void CreateControls() {
		base.CreateControls();

		// Visibility is set before the texts are filled in.
		UpdateData();
		ActionDescription = Language.Message.AbortCollectingResourcesAndReturnTroopToCity;
		ButtonLabel = Language.Common.Return;
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, int key) {
		UpdateData();
	}

	private void UpdateData() {
		if (Data == null) {
			return;
		}
		Visible = MarchBase.Direction == MarchDirection.AttackIndependentMercenary || MarchBase.Direction == MarchDirection.Inbound;
	}

	protected override void VisibleChanged() {
		base.VisibleChanged();
		// Refreshes the parent panel whenever this block appears or disappears.
		ParentPanel.Update();
	}
}
