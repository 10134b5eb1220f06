/*
 * Twelve string getters, each returning the Language.listId entry under its own key on every read
 * with no caching, so the text follows the document last loaded by Language.initialize.
 */
using UnityEngine;
using SimpleJson;


public class XStronghold_Statistics_Defense_Screen {


	public XStronghold_Statistics_Defense_Screen() {
	}


	/// <summary>
	/// The keys cover id2719 to id2725 and id2736 to id2740, but the properties are listed out of
	/// that order. Each name is tied to its key only by its own getter, so reordering these
	/// declarations changes nothing.
	/// </summary>
	public string TotalDefensesOfResourceLocations { get { return (string)Language.listId["id2740"]; } }
	public string UnsuccessfulDefenses { get { return (string)Language.listId["id2721"]; } }
	public string SuccessfulDefenses { get { return (string)Language.listId["id2720"]; } }
	public string RatioOfSuccessfulUnsuccessfulDefensesOfResourceLocations { get { return (string)Language.listId["id2725"]; } }
	public string RatioOfSuccessfulUnsuccessfulDefensesCityOfPlayer { get { return (string)Language.listId["id2739"]; } }
	public string UnsuccessfulDefensesCityOfPlayer { get { return (string)Language.listId["id2738"]; } }
	public string TotalDefensesCityOfPlayer { get { return (string)Language.listId["id2736"]; } }
	public string UnsuccessfulDefensesOfResourceLocations { get { return (string)Language.listId["id2724"]; } }
	public string RatioOfSuccessfulUnsuccessfulDefenses { get { return (string)Language.listId["id2722"]; } }
	public string SuccessfulDefensesCityOfPlayer { get { return (string)Language.listId["id2737"]; } }
	public string TotalDefenses { get { return (string)Language.listId["id2719"]; } }
	public string SuccessfulDefensesOfResourceLocations { get { return (string)Language.listId["id2723"]; } }
}
