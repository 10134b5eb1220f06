/*
 * Two string getters, each fetching its text from Language.listId by a fixed key on every read,
 * with nothing cached.
 */
using UnityEngine;
using SimpleJson;


public class XAlliance_PlayerIn_ChangeDescription_Screen {

	public XAlliance_PlayerIn_ChangeDescription_Screen() {
	}


	public string Win_Name { 				get { return (string)Language.listId["id2155"]; } }
	public string DescriptionOfClanUpTo50Symbols { 				get { return (string)Language.listId["id2156"]; } }
}
