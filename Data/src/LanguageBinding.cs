/*
 * Sets the text of a UILabel on the same GameObject by reflection. Category names a public static
 * field of Language, and Word names a public method on that field's value that returns a string.
 * The text is set in Start and again on each LanguageChanged event until OnDestroy unsubscribes.
 */
using System.Reflection;
using UnityEngine;

public class LanguageBinding : MonoBehaviour {
	public string Category = string.Empty;
	public string Word = string.Empty;

	void Start() {
		Translate();
		LanguageInitializer.LanguageChanged += LanguageChangedHandler;
	}

	private void LanguageChangedHandler() {
		Translate();
	}
	
	private void Translate() {
		// Starts loading the current language if it is not loaded yet. When that load ends it
		// raises LanguageChanged, which runs Translate again. Any failed lookup below leaves the
		// label unchanged.
		LanguageInitializer.Init(null);
		if (string.IsNullOrEmpty(Category) || string.IsNullOrEmpty(Word)) {
			return;
		}
		var label = GetComponent<UILabel>();
		if (label == null) {
			return;
		}
		var categoryClass = typeof (Language);
		var categoryField = categoryClass.GetField(Category);
		if (categoryField == null || !categoryField.IsStatic) {
			return;
		}
		var categoryValue = categoryField.GetValue(null);
		if (categoryValue == null) {
			return;
		}
		var translateMethod = categoryValue.GetType().GetMethod(Word);
		if (translateMethod == null || translateMethod.ReturnType != typeof(string)) {
			return;
		}
		var data = (string)translateMethod.Invoke(categoryValue, null);
		label.text = data;
	}

	void OnDestroy() {
		LanguageInitializer.LanguageChanged -= LanguageChangedHandler;
	}
}
