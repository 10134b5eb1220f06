/*
 * Holds fallback strings parsed from one JSON text, grouped into three nested classes whose
 * properties each look up a fixed key. Init must run before any property is read. Every getter
 * reads the static node when it is called, so it always returns text from the most recent Init.
 */
using SimpleJson;
using UnityEngine;

public class LanguageDefaults {

	/// <summary>
	/// Shared by all three nested groups. It is replaced on every Init.
	/// </summary>
	private static JSONNode _json;
	public static XMaintenance Maintenance { get; private set; }
	public static XCommon Common { get; private set; }
	public static XUpdate Update { get; private set; }

	/// <summary>
	/// LanguageInitializer.InitDefaults passes the text of a localization resource here.
	/// </summary>
	public static void Init(string content) {
		_json = JSON.Parse(content);
		// Maintenance stands for all three groups. After the first call only _json is swapped, so
		// references already held to the group objects pick up the new texts.
		if( Maintenance != null ) {
			return;
		}
		
		Maintenance = new XMaintenance();
		Common = new XCommon();
		Update = new XUpdate();
	}

	public class XMaintenance {
		public string Caption { get { return _json["id1"]; } }
		public string TextOfTechnicalWorksPart1 { get { return _json["id101"]; } }
		public string TextOfTechnicalWorksPart2 { get { return _json["id102"]; } }
		public string TextOfTechnicalWorksPart3 { get { return _json["id103"]; } }
		public string TextOfTechnicalWorksPart4 { get { return _json["id104"]; } }
		public string TextOfTechnicalWorksPart5 { get { return _json["id105"]; } }
		public string OutdateCaption { get { return _json["id4"]; } }
		public string OutdateDescription { get { return _json["id5"]; } }
		public string OutdateActionDescription { get { return _json["id6"]; } }
		public string OutdateButton { get { return _json["id7"]; } }
	}

	public class XCommon {
		public string GameError { get { return _json["id8"]; } }
		public string DefaultGameErrorDescription { get { return _json["id11"]; } }
		public string ConnectionError { get { return _json["id12"]; } }
		public string DefaultConnectionErrorDescription1 { get { return _json["id13"]; } }
		public string DefaultConnectionErrorDescription2 { get { return _json["id14"]; } }
		public string ExceptionErrorCode { get { return _json["id15"]; } }
		public string NoFreeSpaceDescription { get { return _json["id9"]; } }
		public string NoFreeSpaceCode { get { return _json["id10"]; } }
		public string TutorialErrorCode { get { return _json["id20"]; } }
		public string Close { get { return _json["id21"]; } }
		public string TimerHour { get { return _json["id22"]; } }
		public string TimerMinute { get { return _json["id23"]; } }
		public string Restart { get { return _json["id24"]; } }

	}
	
	public class XUpdate {
		public string Caption { get { return _json["id25"]; } }
		public string CommonText { get { return _json["id26"]; } }
		public string AdditionalTextWhenUpdateNotRequired { get { return _json["id27"]; } }
		public string AdditionalTextWhenUpdateIsRequired { get { return _json["id28"]; } }
		public string Yes { get { return _json["id29"]; } }
		public string No { get { return _json["id30"]; } }
		public string Update { get { return _json["id31"]; } }

	}

}
