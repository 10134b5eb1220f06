/*
 * Picks a language code from the saved preference, then the system language, then English. It
 * loads texts in two ways: InitDefaults reads a bundled resource into LanguageDefaults at once,
 * while Init loads an asset bundle and parses it in a job. When that job finishes, Init runs
 * callbacks and then raises LanguageChanged. currentLang and loadingLang decide what each Init
 * call does: it completes at once, queues behind a load in progress, or starts a new load.
 * ChangeLanguage stores the code and calls Core.Instance.Preload.
 */
using System.Linq;
using UnityEngine;
using System;

public delegate void EmptyHandler();

public class LanguageInitializer : MonoBehaviour {
	/// <summary>
	/// These are the codes GetLanguage accepts. Spanish is "sp" here, and getLanguageIcons maps it
	/// to "ES".
	/// </summary>
	public static string[] knownLanguages = new string[] { "ru", "en", "sp", "de", "fr", "it" };
	public static string currentLang;
	/// <summary>
	/// Holds the language whose bundle is loading, or null when no load is in progress.
	/// </summary>
	private static string loadingLang;
	/// <summary>
	/// Collects callbacks from Init calls made while loadingLang was already loading.
	/// </summary>
	private static Action pendingCallback;

	public static event EmptyHandler LanguageChanged;

	/// <summary>
	/// Returns the localized name of a language code, or the code itself if it is unknown. This
	/// reads Language, so its texts must already be loaded.
	/// </summary>
	public static string getLanguageName(string lang)
    {
        switch (lang)
        {
            case "ru": return Language.Settings_Dialog.Russian;
            case "en": return Language.Settings_Dialog.English;
            case "de": return Language.Settings_Dialog.German;
            case "fr": return Language.Settings_Dialog.French;
            case "it": return Language.Settings_Dialog.Italian;
            case "sp": return Language.Settings_Dialog.Spanish;
            default: return lang;
        }
    }
    public static string getLanguageIcons(string lang) {
		switch (lang) {
			case "ru": return "RU";
			case "en": return "UK";
			case "de": return "DE";
			case "fr": return "FR";
			case "it": return "IT";
			case "sp": return "ES";
			default: return lang;
		}
	}

	public static string systemLanguage()
    {
				
        switch (Application.systemLanguage)
		{
			case SystemLanguage.Russian: return "ru";
			case SystemLanguage.English: return "en";
			case SystemLanguage.German: return "de";
			case SystemLanguage.French: return "fr";
			case SystemLanguage.Italian: return "it";
			case SystemLanguage.Spanish: return "sp";
			default: return "en";
		}
    }

	/// <summary>
	/// For example, an empty preference on a German system gives "de". A saved "pt" is not in
	/// knownLanguages, so it becomes "en".
	/// </summary>
	private static string GetLanguage() {
		var lang = PlayerPrefs.GetString("Lang", string.Empty);
		
		if( lang.Length <= 0 ) {
			lang = systemLanguage();
		}
		
		if( knownLanguages.Contains(lang) == false ) {
			lang = "en";
		}
		return lang;
	}

	public static void InitDefaults() {
		var lang = GetLanguage();
		var languagePath = "localization/" + lang;
		var resource = Resources.Load<TextAsset>(languagePath);
		// Falls back to the English resource when the chosen language has none.
		if (!resource) {
			resource = Resources.Load<TextAsset>("localization/en");
		}
		LanguageDefaults.Init(resource.text);
	}

	public static void Init(Action callback) {
		var lang = GetLanguage();
		if( currentLang == lang ) {
			if (callback != null) {
				callback();
			}
			return;
		}

		// A further Init for the language being loaded waits for the same load to finish.
		if( loadingLang == lang ) {
			pendingCallback += callback;
			return;
		}
		// Requesting a different language overwrites loadingLang. The earlier load then finishes
		// without draining pendingCallback, and only the completion that still matches loadingLang
		// takes it.
		loadingLang = lang;

		var languagePath = "localization/" + lang + ".unity3d";
		Bundles.Configs.Load(new LoadWaiter<TextAsset>() {
			sender = Core.Instance,
			Callback = (mydata) => {
				// currentLang is set only after parsing ends, so a further Init for the same
				// language returns only when the texts are ready.
				var json = mydata.text;
				// Only the text is kept, so the bundle asset is unloaded before parsing.
				Bundles.Configs.UnloadAsset(languagePath, false);

				ThreadHelper.WaitJob(() => {
					Language.initialize(json);
					// Reading these properties right after initialize makes any work their first
					// read does happen inside the job rather than on a later first access. The
					// values themselves are discarded.
					var dummy = Language.ReportsMoreDetailed_Dialogs.BonusesList;
					dummy = Language.Hero_Skills.Name;
					dummy = Language.Hero_Skills.Description;
					dummy = Language.Buildings.Name;
					dummy = Language.Buildings.Description_short;
					dummy = Language.Buildings.Description_full;
					dummy = Language.Vip_Bonuses_Screen.BonusList;
					dummy = Language.Tasks.Title;
					dummy = Language.Quests.QuestsName;
					dummy = Language.Quests.Quests_Description;
					dummy = Language.Units.Name;
					dummy = Language.Units.Description_short;
					dummy = Language.Units.Description_full;
					dummy = Language.Armors.Armors_Name;
					dummy = Language.Researches.Name;
					dummy = Language.Researches.Description_tech;
					dummy = Language.Items.Name;
					dummy = Language.Items.Description_art;
					dummy = Language.Items.Description_tech;
				}, () => {
					currentLang = lang;
					Action pending = null;
					// Only the load that is still current clears loadingLang and takes the queued
					// callbacks.
					if (loadingLang == lang) {
						loadingLang = null;
						pending = pendingCallback;
						pendingCallback = null;
					}
					// The order is the caller's callback, then the queued callbacks, then the
					// event, so listeners see currentLang already set.
					if (callback != null) {
						callback();
					}
					if (pending != null) {
						pending();
					}
					if (LanguageChanged != null) {
						LanguageChanged();
					}
				});
			}}, languagePath);
	}

	/// <summary>
	/// The code is not checked here. GetLanguage later turns an unknown code into "en".
	/// </summary>
	public static void ChangeLanguage(string lang) {
		PlayerPrefs.SetString("Lang", lang);

		Core.Instance.Preload();
	}
}
