/*
 * Fills a dialog content block with bindable text and opens legal pages on demand. CreateControls
 * writes the version string, the current user id and the two localized button labels into EZData
 * properties, and picks the privacy-policy and terms URLs from the current language code.
 * PolyticsClick and RulesClick pass those URLs to Application.OpenURL, so a click only opens
 * something after CreateControls has run.
 */
using EZData;
using UnityEngine;

public class AboutGameBlock : DynamicControl
	{
		// region Property
		private readonly Property<string> _privateVersionProperty = new Property<string>();
		public Property<string> VersionProperty
		{
			get { return _privateVersionProperty; }
		}
		
		public string VersionValue
		{
			get { return VersionProperty.GetValue(); }
			set { VersionProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<string> _privateUserIdProperty = new Property<string>();
		public Property<string> UserIdProperty
		{
			get { return _privateUserIdProperty; }
		}
		
		public string UserIdValue
		{
			get { return UserIdProperty.GetValue(); }
			set { UserIdProperty.SetValue(value); }
		}
		
		// region Property
		private readonly Property<string> _PolyticsProperty = new Property<string>();
		public Property<string> PolyticsProperty
		{
			get { return _PolyticsProperty; }
		}
		
		public string PolyticsButtonLabel
		{
			get { return PolyticsProperty.GetValue(); }
			set { PolyticsProperty.SetValue(value); }
		}
		
		private readonly Property<string> _rulesProperty = new Property<string>();
		public Property<string> RulesProperty
		{
			get { return _rulesProperty; }
		}
		
		public string RulesButtonLabel
		{
			get { return RulesProperty.GetValue(); }
			set { RulesProperty.SetValue(value); }
		}
		/// <summary>
		/// Plain fields rather than bound properties; they stay null until CreateControls assigns
		/// them.
		/// </summary>
		public string PolyticsUrl;
		public string RulesUrl;

		public AboutGameBlock() : base("AboutGame/AboutGameContent"){}

		protected override void CreateControls ()
		{
			VersionValue = "Version: " + Core.Params.VersionValue;
			UserIdValue = "User ID: " + Core.Game.User.Id;
			PolyticsButtonLabel = Language.Common.PrivacyPolicy;
			RulesButtonLabel = Language.Common.TermsOfUse;

			// Only "ru" gets its own pair of pages; "en" and every other language code get the
			// same pair.
			switch (LanguageInitializer.currentLang)
			{
				case "ru":
				{
					PolyticsUrl = "http://legal.example/ru/privacy-policy/";
					RulesUrl = "http://legal.example/ru/polzovatelskoe-soglashenie/";
					break;
				}
				case "en":
				{
					PolyticsUrl = "http://legal.example/privacy-policy/";
					RulesUrl = "http://legal.example/terms-of-use/";
					break;
				}
				default:
				{
					PolyticsUrl = "http://legal.example/privacy-policy/";
					RulesUrl = "http://legal.example/terms-of-use/";
					break;
				}
			}
		}
		
		public void PolyticsClick()
		{
			Application.OpenURL(PolyticsUrl);
		}

		public void RulesClick()
		{
			Application.OpenURL(RulesUrl);
		}

	}
