/*
 * Builds the maintenance notice and the restart button label for a bound view. UpdateControls
 * assembles the message from localized parts separated by blank lines, wrapped in bracketed style
 * tags. It adds a remaining-time section only when Data holds a "time" entry, which
 * SecondsToString turns into hours and minutes. RestartClick calls Core.Instance.Preload.
 */
using EZData;
using UnityEngine;
using System.Text;

public class MaintenanceContent : DynamicControl {
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<string> _privateButtonRestartTextProperty = new Property<string>();

	#region Constructors

	public MaintenanceContent()
		: base("Maintenance/MaintenanceContent") {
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

	public Property<string> ButtonRestartTextProperty {
		get { return _privateButtonRestartTextProperty; }
	}

	public string ButtonRestartText {
		get { return ButtonRestartTextProperty.GetValue(); }
		set { ButtonRestartTextProperty.SetValue(value); }
	}

	#endregion

	public void RestartClick() {
		Core.Instance.Preload();
	}

	/// <summary>
	/// Rebuilds Text from scratch on every call, after base.UpdateControls has run.
	/// </summary>
	protected override void UpdateControls() {
		base.UpdateControls();
		var strBuilder = new StringBuilder();
		strBuilder.Append("[dca653]");
		strBuilder.AppendLine(LanguageDefaults.Maintenance.TextOfTechnicalWorksPart1);
		strBuilder.AppendLine();
		strBuilder.AppendLine(LanguageDefaults.Maintenance.TextOfTechnicalWorksPart2);
		strBuilder.AppendLine();
		// The time section is optional. Without a "time" key, the text goes straight from part 2
		// to part 4.
		if (Data.Contain("time")) {
			strBuilder.AppendLine(LanguageDefaults.Maintenance.TextOfTechnicalWorksPart3);
			// The time value gets its own style tag, and the first tag is restored after it so
			// that the following lines keep the main style.
			strBuilder.Append("[ffe49c]");
			strBuilder.AppendLine(SecondsToString(Data.Get<int>("time")));
			strBuilder.Append("[dca653]");
			strBuilder.AppendLine();
		}
		strBuilder.AppendLine(LanguageDefaults.Maintenance.TextOfTechnicalWorksPart4);
		strBuilder.Append("[ffe49c][i]");
		strBuilder.AppendLine(LanguageDefaults.Maintenance.TextOfTechnicalWorksPart5);
		// Closes the italic tag opened together with the style tag before part 5.
		strBuilder.Append("[/i]");
		Text = strBuilder.ToString();
		ButtonRestartText = LanguageDefaults.Common.Restart;
	}

	/// <summary>
	/// Integer division drops leftover seconds. For example, 5400 gives hours 1 and minutes 30, so
	/// "1 hour 30 minute" with localized words. 3599 gives hours 0, so only "59 minute". 59 gives
	/// "0 minute".
	/// </summary>
	private static string SecondsToString(int seconds) {
		var hours = seconds / 3600;
		var minutes = (seconds - hours * 3600) / 60;
		if (hours > 0) {
			return string.Format("{0} {1} {2} {3}", hours, LanguageDefaults.Common.TimerHour, minutes, LanguageDefaults.Common.TimerMinute);
		}
		return string.Format("{0} {1}", minutes, LanguageDefaults.Common.TimerMinute);
	}
}
