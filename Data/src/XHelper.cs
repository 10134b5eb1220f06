/*
 * Exposes one message string, looked up in Language.listId by key each time it is read.
 */
using UnityEngine;

public class XHelper
{
	public string MyJarlToProduceThisActionYouMustFirstFulfillAllAboveRequirements
	{
		get
		{
			return Language.listId["id6006"];
		}
	}

}
