/*
 * Five string getters, each reading Language.listId by its own key on every access; Level here
 * reads id2639, separate from the id2797 that XLocations_Dialog.Level uses.
 */
using UnityEngine;
using SimpleJson;


public class XPalaceWarrior_HeroSkills_Screen {

	public XPalaceWarrior_HeroSkills_Screen() {
	}


	public string Tab_AdditionalSkills { 	get { return (string)Language.listId["id2637"]; } }
	public string Level { 					get { return (string)Language.listId["id2639"]; } }
	public string PointsOfSkills { 			get { return (string)Language.listId["id2638"]; } }
	public string Tab_Skills { 				get { return (string)Language.listId["id2636"]; } }
	public string Win_Name { 				get { return (string)Language.listId["id2635"]; } }
}
