/*
 * Content of the update prompt. UpdateControls reads "isRequired" from Data and sets the three
 * button labels. It also builds the message text, whose second paragraph depends on whether the
 * update is required. UpdateClick opens the "url" entry when one is present and clears
 * UpdateDialog.IsOpened. NoClick goes back, sets UpdateDialog.IsNotUpdateClicked and clears
 * IsOpened. These two static flags are shared with UpdateDialog.
 */
using EZData;
using UnityEngine;
using System.Text;

public class UpdateContent : DynamicControl {
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<bool> _privateIsRequiredProperty = new Property<bool>();
	private readonly Property<string> _privateUpdateButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateYesButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateNoButtonTextProperty = new Property<string>();

	#region Constructors

	public UpdateContent()
		: base("Maintenance/UpdateContent") {
		}

	#endregion

	#region Properties

	public Property<string> TextProperty {
		get { return _privateTextProperty; }
	}

	public string Text {
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	public Property<bool> IsRequiredProperty {
		get { return _privateIsRequiredProperty; }
	}

	public bool IsRequired {
		get { return IsRequiredProperty.GetValue(); }
		set { IsRequiredProperty.SetValue(value); }
	}

	public Property<string> UpdateButtonTextProperty {
		get { return _privateUpdateButtonTextProperty; }
	}

	public string UpdateButtonText {
		get { return UpdateButtonTextProperty.GetValue(); }
		set { UpdateButtonTextProperty.SetValue(value); }
	}

	public Property<string> YesButtonTextProperty {
		get { return _privateYesButtonTextProperty; }
	}

	public string YesButtonText {
		get { return YesButtonTextProperty.GetValue(); }
		set { YesButtonTextProperty.SetValue(value); }
	}

	public Property<string> NoButtonTextProperty {
		get { return _privateNoButtonTextProperty; }
	}

	public string NoButtonText {
		get { return NoButtonTextProperty.GetValue(); }
		set { NoButtonTextProperty.SetValue(value); }
	}

	#endregion

	public void UpdateClick() {
		if (Data.Contain("url")) {
			Application.OpenURL(Data.Get<string>("url"));
		}
		// Only the static flag is cleared here. This method does not navigate back, unlike
		// NoClick.
		UpdateDialog.IsOpened = false;
	}

	public void NoClick() {
		PanelManager.Back();

		// Records the decline in a static flag. The flag stays true until it is assigned again.
		UpdateDialog.IsNotUpdateClicked = true;
		UpdateDialog.IsOpened = false;
	}

	protected override void UpdateControls() {
		base.UpdateControls();
		// The text branch below checks that the key exists before reading it. Without the key, the
		// not-required wording is used.
		IsRequired = Data.Get<bool>("isRequired");

		UpdateButtonText = LanguageDefaults.Update.Update;
		YesButtonText = LanguageDefaults.Update.Yes;
		NoButtonText = LanguageDefaults.Update.No;

		var strBuilder = new StringBuilder();
		strBuilder.Append("[dca653]");
		strBuilder.AppendLine(LanguageDefaults.Update.CommonText);
		strBuilder.AppendLine();
		if (Data.Contain("isRequired") && Data.Get<bool>("isRequired")) {
			strBuilder.AppendLine(LanguageDefaults.Update.AdditionalTextWhenUpdateIsRequired);
		} else {
			strBuilder.AppendLine(LanguageDefaults.Update.AdditionalTextWhenUpdateNotRequired);
		}
		// The text always ends with an empty line.
		strBuilder.AppendLine();
		Text = strBuilder.ToString();
	}
}
