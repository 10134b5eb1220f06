/*
 * Holds the background sprite and label that HintControl reads to size and clamp a hint.
 */
using UnityEngine;

public class HintHelper : MonoBehaviour
{
    public UISprite Background;
    public UILabel Label;   
}
