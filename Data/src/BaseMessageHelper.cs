/*
 * Scene references a chat row reads and writes through BaseMessage.
 */
using UnityEngine;

public class BaseMessageHelper : MonoBehaviour
{
	public GameObject Content;
	public UILabel Time;
	public UILabel Name;
	public UILabelEx Message;
	public UISprite Vip;
	public UISprite Rank;
}
