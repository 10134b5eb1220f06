/*
 * Shows the march timer, a direction-based description and the confirmation question in the cancel
 * window. On creation it fills the time and the data. Later march updates either refresh the text
 * or, when the march is removed or has returned, leave the panel with PanelManager.Back.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;

/// <summary>
///  блок в окне "Отменить наступление"
/// </summary>
public class MarchCancelStatusBlock : MarchInfoBase {
	#region Binds
    /// <summary>
    ///  местоположение (начало(дом) или в пути(кэмп))
    /// </summary>
	private readonly Property<string> _privateActionDescriptionProperty = new Property<string>();
	public Property<string> ActionDescriptionProperty {
		get { return _privateActionDescriptionProperty; }
	}

	public string ActionDescription {
		get { return ActionDescriptionProperty.GetValue(); }
		set { ActionDescriptionProperty.SetValue(value); }
	}

	private readonly Property<string> _privateQuestionDescriptionProperty = new Property<string>();
	public Property<string> QuestionDescriptionProperty {
		get { return _privateQuestionDescriptionProperty; }
	}

	public string QuestionDescription {
		get { return QuestionDescriptionProperty.GetValue(); }
		set { QuestionDescriptionProperty.SetValue(value); }
	}
	#endregion

	#region Constructors

	public MarchCancelStatusBlock(Data.MarchBaseData march)
		: base(march, "MarchCancel/StatusBlock") {
	}

	#endregion

	protected override void CreateControls() {
		base.CreateControls();

		// Time and data are filled once here. Later changes arrive through MarchChanged, which
		// refreshes only the data.
		UpdateTime();
		UpdateData();
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, int key) {
		// A removed march, or an update that turns the march to Returned, closes the panel. The
		// refresh is skipped in that case.
		if (type == UpdateTypes.Remove || (type == UpdateTypes.Update && MarchBase.Direction == MarchDirection.Returned)) {
			PanelManager.Back();
			return;
		}
		UpdateData();
	}

	#region Protected Functions

    /// <summary>
    /// получает направление марша и меняет описание местоположения
    /// </summary>
	protected override void UpdateDescription() {
		// Outbound and Returned share the same text, and Inbound and AttackIndependentMercenary
		// share the resource-collecting text. Any other direction leaves ActionDescription
		// unchanged, but the question is always set.
		switch (MarchBase.Direction) {
			case MarchDirection.Outbound:
				ActionDescription = Language.CommandCenter_Dialog.TroopWillReachTargetOfMarchWhithin;
				break;
			case MarchDirection.Inbound:
			case MarchDirection.AttackIndependentMercenary:
				ActionDescription = Language.Message.TillEndOfCollectingResourcesLeft;
				break;
			case MarchDirection.Returned:
				ActionDescription = Language.CommandCenter_Dialog.TroopWillReachTargetOfMarchWhithin;
				break;
		}
		QuestionDescription = Language.CommandCenter_Dialog.YouSureYouWantToReturnWarriorsBackToCity;
	}
	#endregion
}
