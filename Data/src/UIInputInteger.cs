/// <summary>
/// Empties the input value on select, both before and after base handling.
/// </summary>
public class UIInputInteger : UIInputEx {
	protected override void OnSelect(bool select) {
		if (select) {
			value = string.Empty;
		}
		base.OnSelect(select);
		if (select) {
			value = string.Empty;
		}
	}
}
