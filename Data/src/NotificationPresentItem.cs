/*
 * One reward slot: SetValue writes the formatted amount into its label.
 */
using UnityEngine;

public class NotificationPresentItem : MonoBehaviour {
	public UILabel ValueLabel;

    public void SetValue(string value)
    {
        ValueLabel.text = value;
    }
}
