using EZData;

/// <summary>
/// Dialog for cancelling a march. It expects a "march" entry in its data and stacks status, cancel
/// and return blocks, which show or hide themselves by direction.
/// </summary>
public class MarchCancelDialog : CompactDialog {
	#region Constructors

	public MarchCancelDialog()
		: base() {
	}

	#endregion

    /// <summary>
    ///  конструктор панели отмены наступления. определяет что будет отображаться на данной панели.
    /// </summary>
	protected override void CreateControls() {
		base.CreateControls();
		_compactSize.X = 570;

		AddCompactControl(AddChild(new DialogCaptionControl(Language.CommandCenter_Dialog.Connected_Win_Name_CancelMarch,
																										null, 570)));
		var background = AddChild(new AlertBackgroundControl());
		// Fetched after the caption so every block gets the same march.
		var march = Data.Get<Data.MarchData>("march");
		AddCompactControl(background.AddChild(new VBorderSpacingControl(14)));	// создать пробел в часть кэнвы
		AddCompactControl(background.AddChild(new MarchCancelStatusBlock(march))); // отметка кто туда идет и куда
		AddCompactControl(background.AddChild(new VBorderSpacingControl(4)));		// создать пробел в часть кэнвы
		AddCompactControl(background.AddChild(new MarchCancelCancelBlock(march)));// блок покупки\использования значка
		AddCompactControl(background.AddChild(new MarchCancelReturnBlock(march)));// блок возвращения (Инбаунд)
		AddCompactControl(background.AddChild(new VBottomBorderSpacingControl(14)));// создать пробел в части кэнвы
	}
}
